namespace Amt2k.Protocol.Models
{
    public enum PartitionType
    {
        None = 0,
        A = 1,
        B = 2,
        C = 3,
        D = 4,
        All = 5,
        Part1 = 6,
        Part2 = 7,
        Part3 = 8,
        Part4 = 9,
        Part5 = 10,
        Part6 = 11,
        Part7 = 12,
        Part8 = 13,
        Part9 = 14,
        Part10 = 15,
        Part11 = 16,
        Part12 = 17,
        Part13 = 18,
        Part14 = 19,
        Part15 = 20,
        Part16 = 21,
        Partial = 22
    }
}
