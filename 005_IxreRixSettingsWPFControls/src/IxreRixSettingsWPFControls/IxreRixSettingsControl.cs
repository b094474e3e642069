/*
 * Lazily creates, on first read, one shared SytaDex.Control and one shared observer handler, which
 * the settings handler and the store panel use to open profiles, applications and stores and to
 * subscribe for change callbacks.
 */
namespace IxreRixSettingsWPFControls
{
	public static class IxreRixSettingsControl
	{
		static SytaDex.Control _s_IxreRixSettings;
		public static SytaDex.Control s_IxreRixSettings
		{
			get
			{
				if (_s_IxreRixSettings == null)
				{
					_s_IxreRixSettings = new SytaDex.Control();
				}
				return _s_IxreRixSettings;
			}
		}

		static IxreRixSettingsObserverHandler _s_IxreRixSettingsObserverHandler;
		public static IxreRixSettingsObserverHandler s_IxreRixSettingsObserverHandler
		{
			get
			{
				if(_s_IxreRixSettingsObserverHandler == null)
				{
					_s_IxreRixSettingsObserverHandler = new IxreRixSettingsObserverHandler();
				}
				return _s_IxreRixSettingsObserverHandler;
			}
		}
	}

}
