/*
 * Holds one keyed setting whose raw text is stored as given, returned trimmed, and named through
 * its key.
 */
namespace Amt2k.Protocol.Models
{
  public class Item
  {
    public string Id { get; set; }
        public string Value
        {
            // Trimming on read makes HasValue false for whitespace-only input, e.g. "  " reads
            // back as "".
            get { return _itemValue == null ? null : _itemValue.Trim(); }
            set { _itemValue = value; }
        }
    public ItemKeys Key { get; set; }
    public string Name { get { return Key.GiveMeTheName(); } }
        public ItemType TargetType { get; set; }
    public bool HasValue { get { return !string.IsNullOrEmpty(Value); } }
        private string _itemValue;

    public Item()
    {
    }
    public Item(ItemKeys key, string itemValue, ItemType itemType)
    {
      Value = itemValue;
      Key = key;
            TargetType = itemType;
    }
  }
}
