/*
 * Names a user and keeps that user's items in a list that is created empty on construction.
 */
using System.Collections.Generic;

namespace Amt2k.Protocol.Models
{
    public class User
    {
        public List<Item> UserInfo { get; set; }
        public string Name { get; set; }

        public User(string name)
        {
            Name = name;
            UserInfo = new List<Item>();
        }
    }
}
