/*
 * Numbers speaker positions from 0 to 19 without gaps. Ids 0–1, 2–5, 6–11 and 12–19 hold the 20,
 * 40, 51 and 71 groups, so each id fixes both group and position.
 */
namespace IxreRixSettingsWPFControls
{
    public enum ESpeakerId
    {
        k_FrontLeft20 = 0,
        k_FrontRight20 = 1,
        k_FrontLeft40 = 2,
        k_FrontRight40 = 3,
        k_RearLeft40 = 4,
        k_RearRight40 = 5,

        k_FrontLeft51 = 6,
        k_FrontRight51 = 7,
        k_Center51 = 8,
        k_SubWoofer51 = 9,
        k_RearLeft51 = 10,
        k_RearRight51 = 11,

        k_FrontLeft71 = 12,
        k_FrontRight71 = 13,
        k_Center71 = 14,
        k_SubWoofer71 = 15,
        k_RearLeft71 = 16,
        k_RearRight71 = 17,
        k_SideLeft71 = 18,
        k_SideRight71 = 19
    };
}
