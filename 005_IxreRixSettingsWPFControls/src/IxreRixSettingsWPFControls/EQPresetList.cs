/*
 * A string collection that raises change notifications as items are added or removed.
 */
using System;
using System.Collections.ObjectModel;

namespace IxreRixSettingsWPFControls
{
    public class EQPresetList : ObservableCollection<String>
    {
        public EQPresetList()
        { }
    }
}
