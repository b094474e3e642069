/*
 * Maps each ESpeakerId to three defaults that NSSpeaker reads when its SpeakerId is set: an angle,
 * the EIxreRixSetting channel it drives, and the EAudioMask layout it belongs to. GetDefaultAngle
 * switches over the id to one of the public static degree fields at the bottom, and
 * GetDefaultRadAngle converts that result to radians. The three lookups handle the same twenty ids
 * and throw a plain Exception for any other value. Because the angle fields are public, static and
 * writable, assigning one changes what every later lookup of that id returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxreRixSettingsWPFControls
{
    public static class ESpeakersDeflautValues
    {
        /// <summary>
        /// Reads the matching field at call time, so a value assigned to, say, RearLeft71Angle is
        /// what the next call returns. Left-side ids map to positive angles and right-side ids to
        /// their negatives, with centre and subwoofer at 0.
        /// </summary>
        public static double GetDefaultAngle(ESpeakerId speakerId)
        {
            switch (speakerId)
            {
                // Ids carry a layout suffix (20, 40, 51, 71), so one physical position such as
                // front left appears once per layout, and each occurrence has its own field.
                case ESpeakerId.k_FrontLeft20:
                    return FrontLeft20Angle;
                case ESpeakerId.k_FrontRight20:
                    return FrontRight20Angle;
                case ESpeakerId.k_FrontLeft40:
                    return FrontLeft40Angle;
                case ESpeakerId.k_FrontRight40:
                    return FrontRight40Angle;
                case ESpeakerId.k_RearLeft40:
                    return RearLeft40Angle;
                case ESpeakerId.k_RearRight40:
                    return RearRight40Angle;
                case ESpeakerId.k_FrontLeft51:
                    return FrontLeft51Angle;
                case ESpeakerId.k_FrontRight51:
                    return FrontRight51Angle;
                case ESpeakerId.k_Center51:
                    return Center51Angle;
                case ESpeakerId.k_SubWoofer51:
                    return SubWoofer51Angle;
                case ESpeakerId.k_RearLeft51:
                    return RearLeft51Angle;
                case ESpeakerId.k_RearRight51:
                    return RearRight51Angle;
                case ESpeakerId.k_FrontLeft71:
                    return FrontLeft71Angle;
                case ESpeakerId.k_FrontRight71:
                    return FrontRight71Angle;
                case ESpeakerId.k_Center71:
                    return Center71Angle;
                case ESpeakerId.k_SubWoofer71:
                    return SubWoofer71Angle;
                case ESpeakerId.k_RearLeft71:
                    return RearLeft71Angle;
                case ESpeakerId.k_RearRight71:
                    return RearRight71Angle;
                case ESpeakerId.k_SideLeft71:
                    return SideLeft71Angle;
                case ESpeakerId.k_SideRight71:
                    return SideRight71Angle;
                default:
                    // Reached for any value outside the listed ids, such as an integer cast to
                    // ESpeakerId; the NSSpeaker.SpeakerId setter has no catch, so the exception
                    // reaches its caller.
                    throw new Exception("Unknowed SpeakerId");
            }
        }

        /// <summary>
        /// Degrees to radians: RearLeft71 at 150 gives 150 * π / 180 ≈ 2.618, and FrontRight20 at
        /// -30 gives ≈ -0.524.
        /// </summary>
        public static double GetDefaultRadAngle(ESpeakerId speakerId)
        {
            return (GetDefaultAngle(speakerId) * Math.PI / 180);
        }

        /// <summary>
        /// Collapses layouts onto channel settings: the front-left id of every layout (20, 40, 51,
        /// 71) returns the same FRONT_LEFT value, so only the position survives in the result.
        /// NSSpeaker.Equals and GetHashCode compare this value, so speakers from different layouts
        /// at the same position count as equal.
        /// </summary>
        public static SytaDex.EIxreRixSetting GetEIxreRixSetting(ESpeakerId speakerId)
        {
            switch (speakerId)
            {
                case ESpeakerId.k_FrontLeft20:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_LEFT;
                case ESpeakerId.k_FrontRight20:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_RIGHT;
                case ESpeakerId.k_FrontLeft40:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_LEFT;
                case ESpeakerId.k_FrontRight40:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_RIGHT;
                case ESpeakerId.k_RearLeft40:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_REAR_LEFT;
                case ESpeakerId.k_RearRight40:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_REAR_RIGHT;
                case ESpeakerId.k_FrontLeft51:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_LEFT;
                case ESpeakerId.k_FrontRight51:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_RIGHT;
                case ESpeakerId.k_Center51:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_CENTER;
                // Both subwoofer ids map to the LFE channel.
                case ESpeakerId.k_SubWoofer51:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_LFE;
                case ESpeakerId.k_RearLeft51:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_REAR_LEFT;
                case ESpeakerId.k_RearRight51:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_REAR_RIGHT;
                case ESpeakerId.k_FrontLeft71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_LEFT;
                case ESpeakerId.k_FrontRight71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_FRONT_RIGHT;
                case ESpeakerId.k_Center71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_CENTER;
                case ESpeakerId.k_SubWoofer71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_LFE;
                case ESpeakerId.k_RearLeft71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_REAR_LEFT;
                case ESpeakerId.k_RearRight71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_REAR_RIGHT;
                case ESpeakerId.k_SideLeft71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_SIDE_LEFT;
                case ESpeakerId.k_SideRight71:
                    return SytaDex.EIxreRixSetting.IXRERIX_CUSTOM_1_CHANNEL_SIDE_RIGHT;
                default:
                    throw new Exception("Unknowed SpeakerId");
            }
        }

        /// <summary>
        /// Decided only by the id's suffix: 20 gives k_STEREO, 40 gives k_QUADRI, 51 gives
        /// k_5POINT1 and 71 gives k_7POINT1. That puts two ids in stereo, four in quad, six in 5.1
        /// and eight in 7.1.
        /// </summary>
        public static EAudioMask GetEAudioMask(ESpeakerId speakerId)
        {
            switch (speakerId)
            {
                case ESpeakerId.k_FrontLeft20:
                    return EAudioMask.k_STEREO;
                case ESpeakerId.k_FrontRight20:
                    return EAudioMask.k_STEREO;
                case ESpeakerId.k_FrontLeft40:
                    return EAudioMask.k_QUADRI;
                case ESpeakerId.k_FrontRight40:
                    return EAudioMask.k_QUADRI;
                case ESpeakerId.k_RearLeft40:
                    return EAudioMask.k_QUADRI;
                case ESpeakerId.k_RearRight40:
                    return EAudioMask.k_QUADRI;
                case ESpeakerId.k_FrontLeft51:
                    return EAudioMask.k_5POINT1;
                case ESpeakerId.k_FrontRight51:
                    return EAudioMask.k_5POINT1;
                case ESpeakerId.k_Center51:
                    return EAudioMask.k_5POINT1;
                case ESpeakerId.k_SubWoofer51:
                    return EAudioMask.k_5POINT1;
                case ESpeakerId.k_RearLeft51:
                    return EAudioMask.k_5POINT1;
                case ESpeakerId.k_RearRight51:
                    return EAudioMask.k_5POINT1;
                case ESpeakerId.k_FrontLeft71:
                    return EAudioMask.k_7POINT1;
                case ESpeakerId.k_FrontRight71:
                    return EAudioMask.k_7POINT1;
                case ESpeakerId.k_Center71:
                    return EAudioMask.k_7POINT1;
                case ESpeakerId.k_SubWoofer71:
                    return EAudioMask.k_7POINT1;
                case ESpeakerId.k_RearLeft71:
                    return EAudioMask.k_7POINT1;
                case ESpeakerId.k_RearRight71:
                    return EAudioMask.k_7POINT1;
                case ESpeakerId.k_SideLeft71:
                    return EAudioMask.k_7POINT1;
                case ESpeakerId.k_SideRight71:
                    return EAudioMask.k_7POINT1;
                default:
                    throw new Exception("Unknowed SpeakerId");
            }
        }


        /// <summary>
        /// Default angles in degrees, read by GetDefaultAngle. Front pairs are ±30 in every layout;
        /// the rear pair is ±120 in the 4.0 and 5.1 layouts but ±150 in 7.1, where the side pair
        /// takes ±90.
        /// </summary>
        public static double FrontLeft20Angle = 30.0;
        public static double FrontRight20Angle = -30.0;
        public static double FrontLeft40Angle = 30.0;
        public static double FrontRight40Angle = -30.0;
        public static double RearLeft40Angle = 120.0;
        public static double RearRight40Angle = -120.0;
        public static double FrontLeft51Angle = 30.0;
        public static double FrontRight51Angle = -30.0;
        public static double Center51Angle = 0.0;
        public static double SubWoofer51Angle = 0.0;
        public static double RearLeft51Angle = 120.0;
        public static double RearRight51Angle = -120.0;
        public static double FrontLeft71Angle = 30.0;
        public static double FrontRight71Angle = -30.0;
        public static double Center71Angle = 0.0;
        public static double SubWoofer71Angle = 0.0;
        public static double RearLeft71Angle = 150.0;
        public static double RearRight71Angle = -150.0;
        public static double SideLeft71Angle = 90.0;
        public static double SideRight71Angle = -90.0;
    }
}
