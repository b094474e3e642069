namespace IxreRixSettingsWPFControls
{
    public static class IxreRixSettingsUtils
    {
        /// <summary>
        /// Maps value linearly from [fromMin, fromMax] onto [toMin, toMax]: 0.5 in [0,1] shown on
        /// [0,100] gives 50.
        /// </summary>
        public static double Scale(double value, double fromMin, double fromMax, double toMin, double toMax)
        {
            return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
        }
    }
}
