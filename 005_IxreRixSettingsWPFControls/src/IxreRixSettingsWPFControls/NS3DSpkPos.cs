/*
 * Holds a named, fixed set of eight float values, one per speaker channel, and moves them to and
 * from the settings held by a SettingsHandler. SetSettings walks the handler's NSSettingList and
 * gives each item the stored float chosen by its setting identifier. IsNS3DSpkPosSelected walks
 * the same list and reports whether every item's current float already equals the stored one. Both
 * methods throw on an item whose identifier is not one of the eight custom speaker position
 * settings, so the list is expected to hold only those. ToString returns the name, so controls
 * that show the object through ToString display its name.
 */
using System;
using SytaDex;

namespace IxreRixSettingsWPFControls
{
    public class NS3DSpkPos
    {
        /// <summary>
        /// Label returned by Name and ToString; set only by the constructor.
        /// </summary>
        string name;
        /// <summary>
        /// Each of the eight channel values is set once in the constructor and not changed
        /// afterward, since the class exposes only getters.
        /// </summary>
        float channelPositionFrontLeft71;
        float channelPositionFrontRight71;
        float channelPositionCenter71;
        float channelPositionSubWoofer71;
        float channelPositionRearLeft71;
        float channelPositionRearRight71;
        float channelPositionSideLeft71;
        float channelPositionSideRight71;

        public string Name
        {
            get
            {
                return name;
            }
        }
        public float ChannelPositionFrontLeft71
        {
            get
            {
                return channelPositionFrontLeft71;
            }
        }
        public float ChannelPositionFrontRight71
        {
            get
            {
                return channelPositionFrontRight71;
            }
        }
        public float ChannelPositionCenter71
        {
            get
            {
                return channelPositionCenter71;
            }
        }
        public float ChannelPositionSubWoofer71
        {
            get
            {
                return channelPositionSubWoofer71;
            }
        }
        public float ChannelPositionRearLeft71
        {
            get
            {
                return channelPositionRearLeft71;
            }
        }
        public float ChannelPositionRearRight71
        {
            get
            {
                return channelPositionRearRight71;
            }
        }
        public float ChannelPositionSideLeft71
        {
            get
            {
                return channelPositionSideLeft71;
            }
        }
        public float ChannelPositionSideRight71
        {
            get
            {
                return channelPositionSideRight71;
            }
        }
        /// <summary>
        /// Takes the values in the same order as the fields and does no range or null check, so a
        /// null name makes ToString return null.
        /// </summary>
        public NS3DSpkPos(string name, float channelPositionFrontLeft71, float channelPositionFrontRight71, float channelPositionCenter71, float channelPositionSubWoofer71,
            float channelPositionRearLeft71, float channelPositionRearRight71, float channelPositionSideLeft71, float channelPositionSideRight71)
        {
            this.name = name;
            this.channelPositionFrontLeft71 = channelPositionFrontLeft71;
            this.channelPositionFrontRight71 = channelPositionFrontRight71;
            this.channelPositionCenter71 = channelPositionCenter71;
            this.channelPositionSubWoofer71 = channelPositionSubWoofer71;
            this.channelPositionRearLeft71 = channelPositionRearLeft71;
            this.channelPositionRearRight71 = channelPositionRearRight71;
            this.channelPositionSideLeft71 = channelPositionSideLeft71;
            this.channelPositionSideRight71 = channelPositionSideRight71;
        }

        public override String ToString()
        {
            return name;
        }

        /// <summary>
        /// Each item reports its identifier through GetSetting, and the matching field is passed to
        /// SetFloatSetting. An empty list changes nothing. If an item has an unexpected identifier,
        /// the exception leaves the items before it already written and those after it untouched.
        /// </summary>
        public void SetSettings(SettingsHandler sHandler)
        {
            foreach (SytaDex.ISetting i in sHandler.NSSettingList)
            {
                SytaDex.EIxreRixSetting s;

                i.GetSetting(out s);

                switch (s)
                {
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_FL:
                        i.SetFloatSetting(channelPositionFrontLeft71);
                        break;
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_FR:
                        i.SetFloatSetting(channelPositionFrontRight71);
                        break;
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_C:
                        i.SetFloatSetting(channelPositionCenter71);
                        break;
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SW:
                        i.SetFloatSetting(channelPositionSubWoofer71);
                        break;
                    // The SL identifier takes the rear-left value and SSL, below, takes the
                    // side-left value; IsNS3DSpkPosSelected uses the same pairing, so the two
                    // methods agree.
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SL:
                        i.SetFloatSetting(channelPositionRearLeft71);
                        break;
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SR:
                        i.SetFloatSetting(channelPositionRearRight71);
                        break;
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SSL:
                        i.SetFloatSetting(channelPositionSideLeft71);
                        break;
                    case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SSR:
                        i.SetFloatSetting(channelPositionSideRight71);
                        break;
                    default:
                        // Reached for any identifier outside the eight speaker position settings.
                        throw new Exception("Unkwoned Setting");
                }
            }
        }
        /// <summary>
        /// The flag starts true, so an empty list gives true, and any mismatch turns it false.
        /// Equality is exact: a stored 0.5 matches only a current 0.5, not 0.5000001.
        /// </summary>
        public bool IsNS3DSpkPosSelected(SettingsHandler sHandler)
        {
            Boolean foundAll = true;

            foreach (SytaDex.ISetting i in sHandler.NSSettingList)
            {
                // After the first mismatch, later items are skipped entirely: their values are not
                // read, and an unexpected identifier among them no longer throws.
                if (foundAll)
                {
                    SytaDex.EIxreRixSetting s;
                    i.GetSetting(out s);
                    float f;
                    // The float is read before the identifier is checked, so an item with an
                    // unexpected identifier is still read before the default case throws.
                    i.GetFloatSetting(out f);

                    switch (s)
                    {
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_FL:
                            if (channelPositionFrontLeft71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_FR:
                            if (channelPositionFrontRight71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_C:
                            if (channelPositionCenter71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SW:
                            if (channelPositionSubWoofer71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SL:
                            if (channelPositionRearLeft71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SR:
                            if (channelPositionRearRight71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SSL:
                            if (channelPositionSideLeft71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        case EIxreRixSetting.E_REND3D_CUSTOM_SPEAKER_POS_SSR:
                            if (channelPositionSideRight71 != f)
                            {
                                foundAll = false;
                            }
                            break;
                        default:
                            throw new Exception("Unkwoned Setting");
                    }
                }
            }
            // Example: FL is stored as 30 and the FL item holds 30, but FR is stored as -30 while
            // its item holds -45. The FR case clears the flag, so false is returned.
            return foundAll;
        }
    }
}
