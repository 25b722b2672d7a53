using System;
using System.Runtime.InteropServices;
using MercatorApi;

namespace MercatorOutlook
{
    /// <summary>Outlook's default folders (their OlDefaultFolders numbers).</summary>
    public enum DefaultFoldersEnum
    {
        Inbox = 6, Calendar = 9, Contacts = 10, Notes = 12, Tasks = 13,
        olFolderContacts = Contacts
    }

    /// <summary>An Outlook automation object; Dispose releases it.</summary>
    public abstract class OutlookObject : IDisposable
    {
        /// <summary>The Outlook object itself, for what these classes do not wrap.</summary>
        public dynamic Com { get; private set; }

        protected OutlookObject(object com)
        {
            Com = com;
        }

        public void Dispose()
        {
            if (Com != null && Marshal.IsComObject(Com)) Marshal.ReleaseComObject(Com);
            Com = null;
        }
    }

    /// <summary>The running Outlook (started when needed), through COM automation.</summary>
    public class OutlookApplication : OutlookObject
    {
        public ApiLangues Langue { get; }

        public OutlookApplication(ApiLangues langue) : base(Create(langue))
        {
            Langue = langue;
        }

        static object Create(ApiLangues langue)
        {
            Type t = Type.GetTypeFromProgID("Outlook.Application");
            if (t == null)
                throw new InvalidOperationException(langue == ApiLangues.F ? "Outlook n'est pas installé." : "Outlook is not installed.");
            return Activator.CreateInstance(t);
        }

        /// <summary>The MAPI namespace of the profile.</summary>
        public NameSpace NameSpace => new NameSpace(Com.GetNamespace("MAPI"));
    }

    public class NameSpace : OutlookObject
    {
        public NameSpace(object com) : base(com) { }

        public Folder GetDefaultFolder(DefaultFoldersEnum folder) => Wrap(() => Com.GetDefaultFolder((int)folder));

        /// <summary>The folder of that EntryID; null when it does not exist (any more).</summary>
        public Folder GetFolderFromId(string entryId) => Wrap(() => Com.GetFolderFromID(entryId));

        /// <summary>Lets the user choose a folder; null when he cancels.</summary>
        public Folder PickFolder() => Wrap(() => Com.PickFolder());

        static Folder Wrap(Func<object> get)
        {
            try
            {
                object f = get();
                return f == null ? null : new Folder(f);
            }
            catch (COMException)
            {
                return null;
            }
        }
    }

    public class Folder : OutlookObject
    {
        public Folder(object com) : base(com) { }

        public string Name => Com.Name;
        public string EntryID => Com.EntryID;

        /// <summary>A new item of the folder's kind (mail, appointment, task, note...).</summary>
        public Item Add() => new Item(Com.Items.Add());
    }

    public class Item : OutlookObject
    {
        public Item(object com) : base(com) { }

        public string To
        {
            get => Com.To;
            set => Com.To = value;
        }

        /// <summary>Links the contact to the item.</summary>
        public void LinksAdd(Contact contact) => Com.Links.Add(contact.Com);
        public void Display() => Com.Display();
        public void Save() => Com.Save();
    }

    public class Contact : Item
    {
        public Contact(object com) : base(com) { }
    }
}
