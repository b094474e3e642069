/*
 * Marks a text box value as valid, invalid or default.
 */
namespace IxreRixSettingsWPFControls
{
    public enum TextBoxValueState
    {
        ValueState_Valid = 0,
        ValueState_Invalid = 1,
        ValueState_Default = 2
    }
}
