/*
 * Draws an animated five-axis pentagon chart as a WPF user control: four nested guide pentagons
 * with spokes, and a filled shape whose five vertices sit along the spokes at distances set
 * through ArrayLevels. When the control loads, it sizes the chart from its actual size, builds the
 * guide vertices and each axis's reach, and then re-applies the stored levels. Each accepted set
 * of levels goes through Init_CornerPoints, which builds an 11-point path per axis from its old to
 * its new position, ranks the axes by new level and resets a step counter. A BackgroundWorker
 * sleeps between ticks and asks the UI thread to redraw, and each OnRender draws the current shape
 * and advances the counter, so the axes move in staggered, overlapping turns, largest new level
 * first. Levels can be set before Loaded, but nothing is laid out or drawn until Loaded has given
 * ViewSize a positive value.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CornersView {
	/// <summary>
	/// Interaction logic for MainLayout.xaml
	/// </summary>
	public partial class MainLayout : UserControl {
		/// <summary>
		/// The five vertices of one guide pentagon in drawing order (top, upper right, lower right,
		/// lower left, upper left), filled in by Canvas_MainLayout_Loaded.
		/// </summary>
		class BaseLayerPoints {
			public Point[] CornerPoint = new Point[5] {
				new Point(0,0),new Point(0,0),new Point(0,0),new Point(0,0),new Point(0,0)
			};
		}
		/// <summary>
		/// Per-axis geometry: CornerPointSpace is the unsigned reach from the centre to the outer
		/// vertex, CornerStartPoint and CornerEndPoint are the nearer and farther of the old and
		/// new vertex positions, and CornerEachPoint is one tenth of the vector from End to Start.
		/// </summary>
		class LevelCorners {
			public Point CornerPointSpace = new Point(0, 0);
			public Point CornerEachPoint = new Point(0, 0);
			public Point CornerStartPoint = new Point(0, 0);
			public Point CornerEndPoint = new Point(0, 0);
		}
		class CornerOffset {
			/// <summary>
			/// Eleven positions per axis that UIRefresh steps through; index 0 is the old vertex
			/// and index 10 the new one.
			/// </summary>
			public Point[] Array_OffsetPoint = new Point[11];

		}
		/// <summary>
		/// One axis's level in the mapped 0..1 range: Index names the axis, which matters once
		/// Init_CornerPoints sorts the array, Value is the new level and RecordValue the previous
		/// one. The 0.375 defaults equal the mapped 0.5 that Array_RecordLevels starts with.
		/// </summary>
		class Levels {
			public int Index;
			public float Value = 0.375f;
			public float RecordValue = 0.375f;
		}
		/// <summary>
		/// Scale of the outermost pentagon; it stays 0 until Loaded, and a zero or negative value
		/// keeps the setter and OnRender from laying out or drawing anything.
		/// </summary>
		private double ViewSize = 0;
		/// <summary>
		/// Scratch size of the guide layer being built in Loaded.
		/// </summary>
		private double CurrentSize = 0;
		private double ViewCenterX = 0;
		private double ViewCenterY = 0;
		/// <summary>
		/// Milliseconds the worker sleeps between redraw requests; 32 steps take roughly 32 × 40 =
		/// 1280 ms when each tick leads to one render.
		/// </summary>
		private int RefreshTime = 40;
		/// <summary>
		/// Animation step: -1 when idle, 0 to 31 while the shape moves. It is written on the UI
		/// thread by Init_CornerPoints and UIRefresh and read on the worker thread in DoWork.
		/// </summary>
		private int RunIndex = -1;
		BaseLayerPoints[] Array_BaseLayerPoints = new BaseLayerPoints[4];
		LevelCorners[] Array_LevelCorners = new LevelCorners[5];
		CornerOffset[] Array_CornerOffset = new CornerOffset[5];
		/// <summary>
		/// The vertex currently drawn for each axis, indexed by axis.
		/// </summary>
		Point[] Array_AnimationOffset = new Point[5];
		Levels[] Array_Levels = new Levels[5];
		/// <summary>
		/// Last accepted levels on the caller's 0.2 to 1 scale, in axis order; the getter returns
		/// this same array, and the next set reads it as the old levels.
		/// </summary>
		float[] Array_RecordLevels = new float[5] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };
		/// <summary>
		/// One-element swap buffer for the sort in Init_CornerPoints.
		/// </summary>
		Levels[] ArrayBuffer = new Levels[1];
		BackgroundWorker backgroundWorker = new BackgroundWorker();
		/// <summary>
		/// Translucent white used for the guide outlines and spokes.
		/// </summary>
		Brush BrushBaseColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#20FFFFFF"));
		ImageBrush MaskBrush = new ImageBrush();

        /// <summary>
        /// Values must lie in 0.2 to 1. They are mapped to 0..1 of the outer-ring radius by (v -
        /// 0.2) / 0.8, so 0.5 gives 0.375 and 1 gives 1. An array of any other length, or with any
        /// value out of range, is ignored whole.
        /// </summary>
        public float[] ArrayLevels {
            set {
                // Length and range are both checked before any field changes, so a rejected array
                // leaves the old levels and any running animation untouched.
                if (value.Length == 5) {
                    for (int i = 0; i < 5; i++) {
                        if (value[i] < 0.2f || value[i] > 1f) { 
                            return; 
                        }
                    }
                    for (int i = 0; i < 5; i++) {
                        // Array_Levels entries are created in the constructor, so values can be
                        // assigned before Loaded. Index is rewritten because Init_CornerPoints
                        // reorders the array.
                        Array_Levels[i].Index = i;
                        // RecordValue is read from Array_RecordLevels before the next line
                        // overwrites it, so it holds the previous level: a previous 0.6 and a new
                        // 1.0 give RecordValue 0.5 and Value 1.0.
                        Array_Levels[i].RecordValue = (Array_RecordLevels[i] - 0.2f) / 0.8f;
                        Array_Levels[i].Value = (value[i] - 0.2f) / 0.8f;
                        Array_RecordLevels[i] = value[i];
                    }
                    // Before Loaded the values are only stored; Loaded re-applies them once the
                    // geometry exists.
                    if (ViewSize > 0) {
                        Init_CornerPoints();
                    }
                }
            }
            get {
                return Array_RecordLevels;
            }
        }

		public MainLayout() {
			this.InitializeComponent();
			for (int i = 0; i < 5; i++) {
				Array_Levels[i] = new Levels();
			}
			// Only completion is hooked here; DoWork and ProgressChanged are attached in
			// Canvas_MainLayout_Loaded, before the first call to Init_CornerPoints.
			backgroundWorker.RunWorkerCompleted += WorkerCompleted;
		}

        private void Canvas_MainLayout_Loaded(object sender, RoutedEventArgs e) {
            // A zero-size control skips all setup, so ViewSize stays 0 and nothing is drawn.
            if (this.ActualWidth > 0 && this.ActualHeight > 0) {
                ViewCenterX = this.ActualWidth / 2 + 1;
                ViewCenterY = this.ActualHeight / 2 + 5;
                // ViewSize is the smaller of width - 245 and height - 370: a 645 × 1000 control
                // gives min(400, 630) = 400.
                if ((this.ActualWidth - 245) > (this.ActualHeight - 370)) {
                    ViewSize = (this.ActualHeight - 370);
                }
                else {
                    ViewSize = (this.ActualWidth - 245);
                }
                #region "Corner Points"
                for (int i = 0; i < 4; i++) {
                    // Layers grow in equal quarters; with ViewSize 400 they measure 100, 200, 300
                    // and 400, and index 3 is the outermost.
                    CurrentSize = (ViewSize / 4) * (i + 1);
                    Array_BaseLayerPoints[i] = new BaseLayerPoints();
                    // Vertices 3 and 4 mirror 2 and 1 about the vertical through the centre. With
                    // a size of 400, vertex 0 lands at cy - 216.8 and vertex 1 at (cx + 208, cy -
                    // 66.8).
                    Array_BaseLayerPoints[i].CornerPoint[0] = new Point(ViewCenterX, ViewCenterY - CurrentSize * 0.542);
                    Array_BaseLayerPoints[i].CornerPoint[1] = new Point(ViewCenterX + CurrentSize * 0.520, Array_BaseLayerPoints[i].CornerPoint[0].Y + CurrentSize * 0.375);
                    Array_BaseLayerPoints[i].CornerPoint[2] = new Point(ViewCenterX + CurrentSize * 0.320, ViewCenterY + CurrentSize * 0.448);
                    Array_BaseLayerPoints[i].CornerPoint[3] = new Point(ViewCenterX - CurrentSize * 0.320, Array_BaseLayerPoints[i].CornerPoint[2].Y);
                    Array_BaseLayerPoints[i].CornerPoint[4] = new Point(ViewCenterX - CurrentSize * 0.520, Array_BaseLayerPoints[i].CornerPoint[1].Y);
                }
                #endregion
                #region "Value settings"
                for (int i = 0; i < 5; i++) {
                    Array_LevelCorners[i] = new LevelCorners();
                }
                // Each axis's reach comes from the outermost layer, with signs chosen so both
                // components are non-negative; the switch cases in Init_CornerPoints put the
                // direction back. With size 400, axis 1 gets (208, 66.8), so a mapped level of 0.5
                // places its vertex at (cx + 104, cy - 33.4).
                Array_LevelCorners[0].CornerPointSpace = new Point(0, ViewCenterY - Array_BaseLayerPoints[3].CornerPoint[0].Y);
                Array_LevelCorners[1].CornerPointSpace = new Point(Array_BaseLayerPoints[3].CornerPoint[1].X - ViewCenterX, ViewCenterY - Array_BaseLayerPoints[3].CornerPoint[1].Y);
                Array_LevelCorners[2].CornerPointSpace = new Point(Array_BaseLayerPoints[3].CornerPoint[2].X - ViewCenterX, Array_BaseLayerPoints[3].CornerPoint[2].Y - ViewCenterY);
                Array_LevelCorners[3].CornerPointSpace = new Point(ViewCenterX - Array_BaseLayerPoints[3].CornerPoint[3].X, Array_BaseLayerPoints[3].CornerPoint[3].Y - ViewCenterY);
                Array_LevelCorners[4].CornerPointSpace = new Point(ViewCenterX - Array_BaseLayerPoints[3].CornerPoint[4].X, ViewCenterY - Array_BaseLayerPoints[3].CornerPoint[4].Y);
                #endregion
                #region "Mask settings"
                MaskBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/CornersView;Component/mask_bg.png"));
                // Stretch.None paints the image at its own size inside the shape instead of
                // scaling it to the shape's bounds.
                MaskBrush.Stretch = Stretch.None;
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += DoWork;
                backgroundWorker.ProgressChanged += WorkerProgressChanged;
                // This re-applies Array_RecordLevels, so old and new values are equal and the shape
                // appears at rest at the levels last accepted (0.375 of the radius if none was).
                ArrayLevels = Array_RecordLevels;
                #endregion
            }
        }
		private void DoWork(object sender, DoWorkEventArgs e) {
			// Runs on a pool thread and only paces redraws: it never changes RunIndex, and the
			// loop ends once UIRefresh has moved RunIndex to 32 or set it to -1.
			while (RunIndex >= 0 && RunIndex < 32) {
				if ((sender as BackgroundWorker).CancellationPending) {
					e.Cancel = true;
					return;
				}
				// After each sleep the current step is reported, and BackgroundWorker raises
				// ProgressChanged on the UI thread, where the redraw is requested.
				Thread.Sleep(RefreshTime);
				(sender as BackgroundWorker).ReportProgress(RunIndex);
			}
		}
		private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e) {
			// Only steps 0 to 31 cause a redraw, so a report sent just as the counter reached 32
			// draws nothing more.
			if (e.ProgressPercentage < 32) {
				this.InvalidateVisual();
			}
		}
		/// <summary>
		/// New levels set after the loop ended but while the worker still counted as busy reset
		/// RunIndex without a worker to pace them, so the worker starts again here.
		/// </summary>
		private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if (RunIndex >= 0 && RunIndex < 32) {
				backgroundWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Called by the ArrayLevels setter after it has written Value and RecordValue in axis
		/// order. It turns each axis's old and new level into screen points, fills the 11-point
		/// paths, ranks the axes for UIRefresh and restarts the step counter.
		/// </summary>
		private void Init_CornerPoints() {
			#region "Init Start point & End point "
			// This runs before the sort below, while position i still holds axis i as the setter
			// wrote it.
			for (int i = 0; i < 5; i++) {
				// In both unequal branches Start is the point nearer the centre and End the
				// farther one: a shrinking axis puts its new level in Start, a growing one its old
				// level, so CornerEachPoint always points inward.
				if (Array_Levels[i].Value < Array_Levels[i].RecordValue) {
                    switch (i) {
                        case 0: 
                            // Per-axis signs: axis 0 moves only vertically, axes 1 and 2 go right
                            // and axes 3 and 4 left of the centre, and axes 0, 1 and 4 go up while
                            // 2 and 3 go down.
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            break;
                        case 1: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            break;
                        case 2: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            break;
                        case 3: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            break;
                        case 4: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            break;
                        default: break;
                    }
				} else if (Array_Levels[i].Value > Array_Levels[i].RecordValue) {
                    switch (i) {
                        case 0: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            break;
                        case 1: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            break;
                        case 2: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            break;
                        case 3: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            break;
                        case 4: 
                            Array_LevelCorners[i].CornerStartPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].RecordValue,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].RecordValue);
                            Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);
                            break;
                        default: break;
                    }
				} else {
					// The level is unchanged, so Start and End are the same vertex and the step
					// below is zero.
					switch (i) {
						case 0: Array_LevelCorners[i].CornerStartPoint = Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);break;
						case 1: Array_LevelCorners[i].CornerStartPoint = Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);break;
						case 2: Array_LevelCorners[i].CornerStartPoint = Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX + Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);break;
						case 3: Array_LevelCorners[i].CornerStartPoint = Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY + Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);break;
						case 4: Array_LevelCorners[i].CornerStartPoint = Array_LevelCorners[i].CornerEndPoint = new Point(ViewCenterX - Array_LevelCorners[i].CornerPointSpace.X * Array_Levels[i].Value,ViewCenterY - Array_LevelCorners[i].CornerPointSpace.Y * Array_Levels[i].Value);break;
					}
				}
				Array_LevelCorners[i].CornerEachPoint = new Point((Array_LevelCorners[i].CornerStartPoint.X - Array_LevelCorners[i].CornerEndPoint.X) / 10, (Array_LevelCorners[i].CornerStartPoint.Y - Array_LevelCorners[i].CornerEndPoint.Y) / 10);
			}
			for (int i = 0; i < 5; i++) {
				Array_CornerOffset[i] = new CornerOffset();
				// Whichever way the level moved, index 0 gets the old position and index 10 the
				// new one.
				if (Array_Levels[i].Value < Array_Levels[i].RecordValue) {
					Array_CornerOffset[i].Array_OffsetPoint[0] = Array_LevelCorners[i].CornerEndPoint;
					Array_CornerOffset[i].Array_OffsetPoint[10] =  Array_LevelCorners[i].CornerStartPoint;
					for (int j = 1; j < 10; j++) {
						// Start - Each * (10 - j) is End + (Start - End) * j / 10, so the point
						// walks from the old, farther End at j = 0 toward the new Start at j = 10.
						Array_CornerOffset[i].Array_OffsetPoint[j] = new Point(Array_LevelCorners[i].CornerStartPoint.X - Array_LevelCorners[i].CornerEachPoint.X * (10 - j), Array_LevelCorners[i].CornerStartPoint.Y - Array_LevelCorners[i].CornerEachPoint.Y * (10 - j));
					}
				} else if (Array_Levels[i].Value > Array_Levels[i].RecordValue) {
					Array_CornerOffset[i].Array_OffsetPoint[0] = Array_LevelCorners[i].CornerStartPoint;
					Array_CornerOffset[i].Array_OffsetPoint[10] = Array_LevelCorners[i].CornerEndPoint;
					for (int j = 1; j < 10; j++) {
						// Start - Each * j is Start + (End - Start) * j / 10, walking outward
						// from the old Start. Example: Start.Y = cy - 75 and End.Y
						// = cy - 150 give a step of 7.5, so j = 4 lands on cy - 105.
						Array_CornerOffset[i].Array_OffsetPoint[j] = new Point(Array_LevelCorners[i].CornerStartPoint.X - Array_LevelCorners[i].CornerEachPoint.X * j, Array_LevelCorners[i].CornerStartPoint.Y - Array_LevelCorners[i].CornerEachPoint.Y * j);
					}
				} else {
					// An unchanged axis gets eleven copies of the same point, so it stays still
					// during the run.
					for (int j = 0; j < 11; j++) {
						Array_CornerOffset[i].Array_OffsetPoint[j] = new Point(Array_LevelCorners[i].CornerStartPoint.X, Array_LevelCorners[i].CornerStartPoint.Y);
					}
				}
				// The drawn shape restarts from the old positions; an axis whose turn in UIRefresh
				// has not begun keeps this point.
				Array_AnimationOffset[i] = Array_CornerOffset[i].Array_OffsetPoint[0];
			}
			ArrayBuffer[0] = new Levels();
			// Bubble sort of Array_Levels by new Value, largest first: five passes over the four
			// adjacent pairs. Afterwards Array_Levels[k].Index names the axis with the k-th
			// largest new level.
			for (int i = 0; i < 5; i++) {
				for (int j = 0; j < 4; j++) {
					// The strict comparison leaves equal values unswapped, so ties keep axis
					// order.
					if (Array_Levels[j].Value < Array_Levels[j + 1].Value) {
						// Fields are copied instead of the objects being swapped, so each Levels
						// instance stays at its position and only its contents move.
						ArrayBuffer[0].Index = Array_Levels[j].Index;
						ArrayBuffer[0].Value = Array_Levels[j].Value;
						ArrayBuffer[0].RecordValue = Array_Levels[j].RecordValue;
						Array_Levels[j].Index = Array_Levels[j + 1].Index;
						Array_Levels[j].Value = Array_Levels[j + 1].Value;
						Array_Levels[j].RecordValue = Array_Levels[j + 1].RecordValue;
						Array_Levels[j + 1].Index = ArrayBuffer[0].Index;
						Array_Levels[j + 1].Value = ArrayBuffer[0].Value;
						Array_Levels[j + 1].RecordValue = ArrayBuffer[0].RecordValue;
					}
				}
			}
			#endregion
			if (backgroundWorker != null) {
				// Resetting RunIndex restarts the sequence. If the worker is still running, it
				// goes on pacing the new sequence, because RunWorkerAsync on a busy worker throws;
				// if its loop has already ended, WorkerCompleted starts it again.
				RunIndex = 0;
				if (!backgroundWorker.IsBusy) {
					backgroundWorker.RunWorkerAsync();
				}
			}
		}
		/// <summary>
		/// The shape is drawn first and the guide outlines over it. UIRefresh draws the shape on
		/// every render, and moves RunIndex on only while an animation runs.
		/// </summary>
		protected override void OnRender(DrawingContext DC) {
            if (ViewSize > 0) {
                UIRefresh(DC);
                DrawBaseCorner(DC);
            }
		}
		/// <summary>
		/// Draws the four guide pentagons, innermost first, as unfilled 3-pixel outlines, then five
		/// spokes from the centre to the outermost vertices.
		/// </summary>
		private void DrawBaseCorner(DrawingContext DC) {
			#region "Layers"
			for (int i = 0; i < 4; i++) {
				PathGeometry GeometryCornerLayers = new PathGeometry(new System.Windows.Media.PathFigure[]{
					new PathFigure(Array_BaseLayerPoints[i].CornerPoint[0],new LineSegment[]{
							new LineSegment(Array_BaseLayerPoints[i].CornerPoint[1],true),
							new LineSegment(Array_BaseLayerPoints[i].CornerPoint[2],true),
							new LineSegment(Array_BaseLayerPoints[i].CornerPoint[3],true),
							new LineSegment(Array_BaseLayerPoints[i].CornerPoint[4],true),
							new LineSegment(Array_BaseLayerPoints[i].CornerPoint[0],true)
					},true)
				});
				DC.DrawGeometry(null, new Pen(BrushBaseColor, 3), GeometryCornerLayers);
			}
			#endregion
			#region "Lines"
			// Spokes end at the same vertices CornerPointSpace was measured from, so every vertex
			// path of the shape lies along its spoke.
			DC.DrawLine(new Pen(BrushBaseColor, 3), new Point(ViewCenterX, ViewCenterY), Array_BaseLayerPoints[3].CornerPoint[0]);
			DC.DrawLine(new Pen(BrushBaseColor, 3), new Point(ViewCenterX, ViewCenterY), Array_BaseLayerPoints[3].CornerPoint[1]);
			DC.DrawLine(new Pen(BrushBaseColor, 3), new Point(ViewCenterX, ViewCenterY), Array_BaseLayerPoints[3].CornerPoint[2]);
			DC.DrawLine(new Pen(BrushBaseColor, 3), new Point(ViewCenterX, ViewCenterY), Array_BaseLayerPoints[3].CornerPoint[3]);
			DC.DrawLine(new Pen(BrushBaseColor, 3), new Point(ViewCenterX, ViewCenterY), Array_BaseLayerPoints[3].CornerPoint[4]);
			#endregion
		}
		private void UIRefresh(DrawingContext DC) {
			if (RunIndex >= 0 && RunIndex <= 5) {
				// Rank k (Array_Levels[k]) walks its path in its own window: rank 0 from step 0,
				// rank 1 from 6, rank 2 from 11, rank 3 from 16 and rank 4 from 21, reaching index
				// 10 at steps 10, 16, 21, 26 and 31, so neighbouring ranks overlap. At step 13,
				// rank 0 sits at index 10, rank 1 at 7 and rank 2 at 2.
				Array_AnimationOffset[Array_Levels[0].Index] = Array_CornerOffset[Array_Levels[0].Index].Array_OffsetPoint[RunIndex];
			} else if (RunIndex >= 6 && RunIndex <= 10) {
				Array_AnimationOffset[Array_Levels[0].Index] = Array_CornerOffset[Array_Levels[0].Index].Array_OffsetPoint[RunIndex];
				Array_AnimationOffset[Array_Levels[1].Index] = Array_CornerOffset[Array_Levels[1].Index].Array_OffsetPoint[RunIndex - 6];
			} else if (RunIndex >= 11 && RunIndex <= 15) {
				Array_AnimationOffset[Array_Levels[0].Index] = Array_CornerOffset[Array_Levels[0].Index].Array_OffsetPoint[10];
				Array_AnimationOffset[Array_Levels[1].Index] = Array_CornerOffset[Array_Levels[1].Index].Array_OffsetPoint[RunIndex - 6];
				Array_AnimationOffset[Array_Levels[2].Index] = Array_CornerOffset[Array_Levels[2].Index].Array_OffsetPoint[RunIndex - 11];
			} else if (RunIndex >= 16 && RunIndex <= 20) {
				Array_AnimationOffset[Array_Levels[1].Index] = Array_CornerOffset[Array_Levels[1].Index].Array_OffsetPoint[10];
				Array_AnimationOffset[Array_Levels[2].Index] = Array_CornerOffset[Array_Levels[2].Index].Array_OffsetPoint[RunIndex - 11];
				Array_AnimationOffset[Array_Levels[3].Index] = Array_CornerOffset[Array_Levels[3].Index].Array_OffsetPoint[RunIndex - 16];
			} else if (RunIndex >= 21 && RunIndex <= 25) {
				Array_AnimationOffset[Array_Levels[2].Index] = Array_CornerOffset[Array_Levels[2].Index].Array_OffsetPoint[10];
				Array_AnimationOffset[Array_Levels[3].Index] = Array_CornerOffset[Array_Levels[3].Index].Array_OffsetPoint[RunIndex - 16];
				Array_AnimationOffset[Array_Levels[4].Index] = Array_CornerOffset[Array_Levels[4].Index].Array_OffsetPoint[RunIndex - 21];
			} else if (RunIndex >= 26 && RunIndex <= 30) {
				Array_AnimationOffset[Array_Levels[3].Index] = Array_CornerOffset[Array_Levels[3].Index].Array_OffsetPoint[10];
				Array_AnimationOffset[Array_Levels[4].Index] = Array_CornerOffset[Array_Levels[4].Index].Array_OffsetPoint[RunIndex - 21];
			} else if (RunIndex == 31) {
				Array_AnimationOffset[Array_Levels[4].Index] = Array_CornerOffset[Array_Levels[4].Index].Array_OffsetPoint[10];
			} else {
				// Any step outside 0 to 31, such as 32 after the last frame or -1 when idle, ends
				// the run; the shape is then drawn from Array_AnimationOffset as it stands, which
				// after a full run holds the final positions.
				RunIndex = -1;
			}
			// Array_AnimationOffset is indexed by axis, not rank, so the outline always joins axes
			// 0 to 4 in order.
			PathGeometry GeometryCorner = new PathGeometry(new System.Windows.Media.PathFigure[]{
				new PathFigure(Array_AnimationOffset[0],new LineSegment[]{
						new LineSegment(Array_AnimationOffset[1],true),
						new LineSegment(Array_AnimationOffset[2],true),
						new LineSegment(Array_AnimationOffset[3],true),
						new LineSegment(Array_AnimationOffset[4],true),
						new LineSegment(Array_AnimationOffset[0],true)
				},true)
			});
			// The mask image fills the shape and a 3-pixel white pen outlines it.
			DC.DrawGeometry(MaskBrush, new Pen(Brushes.White, 3), GeometryCorner);
			if (RunIndex != -1) {
				// Counting after drawing means the frame for step 31 is drawn before the counter
				// reaches 32, which ends DoWork's loop and becomes -1 on the next render.
				RunIndex++;
			}
		}
	}
}
