using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Each member takes an ItemType value, so a cast to ItemType picks the cell kind the shared
    /// screens already show.
    /// </summary>
    public enum ItemTypeAmt8000
    {
        // CellViewModel's flag (IsFlag); screens that test another name (Checkbox, Combo, OnOff...) show it as a plain cell
        Boolean = ItemType.Flag,
        // zone type/partition, panic key function, Wi-Fi security: their screens build radio groups from ItemType.Radio
        Integer = ItemType.Radio,
        // live partition and PGM state, toggled from the cell (CellViewModel.IsToggle)
        Status = ItemType.ToggleSwitch,
        String = ItemType.DisplayText,
        Time = ItemType.Text
    }
}
