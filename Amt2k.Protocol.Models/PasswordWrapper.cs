/*
 * Holds password settings: four fixed password items, lists of user and PGM passwords, and a
 * changed-user list with an index.
 */
using System;
using System.Collections.Generic;
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol.Models
{
    public class PasswordWrapper
    {
        public int NumberOfDigits { get; set; }
        public Item MasterPassword { get; set; }
        public Item Coercion { get; set; }
        public Item Installer { get; set; }
        public Item RemoteConfiguration { get; set; }

        public List<User> UsersPasswords { get; set; }
        public List<Item> PgmsPasswords { get; set; }
        public List<Item> changedUser { get; set; }
        public int indexChangedUser { get; set; }

    public PasswordWrapper()
    {
      // Capacities 60 and 19 only preallocate, so both lists start with Count 0; changedUser is
      // not created here and stays null until assigned.
      UsersPasswords = new List<User>(60);
      PgmsPasswords = new List<Item>(19);
      // Each fixed item starts with an empty value, so HasValue is false until one is set.
      MasterPassword = new Item(ItemKeys.PASSWORD_MASTERPASSWORD, String.Empty, ItemType.Text);
      Coercion = new Item(ItemKeys.PASSWORD_COERCION, String.Empty, ItemType.Text);
      Installer = new Item(ItemKeys.PASSWORD_INSTALLER, String.Empty, ItemType.Text);
      RemoteConfiguration = new Item(ItemKeys.PASSWORD_REMOTECONFIGURATION, String.Empty, ItemType.Text);
    }
    }
}
