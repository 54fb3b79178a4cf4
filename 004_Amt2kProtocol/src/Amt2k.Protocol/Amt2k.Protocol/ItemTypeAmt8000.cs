using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public enum ItemTypeAmt8000
    {
        Boolean = ItemType.Boolean,
        Integer = ItemType.Numeric,
        Status = ItemType.Logic,
        String = ItemType.String,
        Time = ItemType.Text
    }
}
