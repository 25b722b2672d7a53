using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MercatorOutlook;

namespace MercatorMapi
{
    /// <summary>Opens a new mail in the system's default mail program, through Simple MAPI (MAPISendMail).</summary>
    public static class MapiStatic
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        class MapiMessage
        {
            public int reserved;
            public string subject, noteText, messageType, dateReceived, conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        struct MapiRecipDesc
        {
            public int reserved, recipClass;
            public string name, address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        struct MapiFileDesc
        {
            public int reserved, flags, position;
            public string path, name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8;

        public static void SendMail(SendMailDescriptor mail)
        {
            SendMail(mail.Subject, mail.DestName, mail.DestMail, "", "", "", "", mail.Content, null, "");
        }

        /// <summary>
        /// Shows the mail (recipients separated by ';', attached files) for the user to send; throws
        /// when the mail program refuses it. 'id' is not carried by Simple MAPI.
        /// </summary>
        public static void SendMail(string subject, string destName, string destMail, string ccName, string ccMail, string bccMail, string bccName,
            string content, string[] attachments, string id)
        {
            List<MapiRecipDesc> recips = new List<MapiRecipDesc>();
            Add(recips, destName, destMail, 1);
            Add(recips, ccName, ccMail, 2);
            Add(recips, bccName, bccMail, 3);
            List<MapiFileDesc> files = new List<MapiFileDesc>();
            foreach (string f in attachments ?? new string[0])
                if (!string.IsNullOrEmpty(f)) files.Add(new MapiFileDesc { position = -1, path = f, name = System.IO.Path.GetFileName(f) });
            MapiMessage msg = new MapiMessage { subject = subject ?? "", noteText = content ?? "" };
            List<Action> blocks = new List<Action>();
            try
            {
                msg.recips = Array(recips, blocks);
                msg.recipCount = recips.Count;
                msg.files = Array(files, blocks);
                msg.fileCount = files.Count;
                int r = MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                if (r > 1) throw new InvalidOperationException("MAPISendMail error " + r);
            }
            finally
            {
                foreach (Action free in blocks) free();
            }
        }

        static void Add(List<MapiRecipDesc> list, string name, string addresses, int recipClass)
        {
            foreach (string a in (addresses ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                list.Add(new MapiRecipDesc { recipClass = recipClass, name = string.IsNullOrWhiteSpace(name) ? a.Trim() : name, address = "SMTP:" + a.Trim() });
        }

        /// <summary>The structures laid out one after the other in unmanaged memory (freed by the caller through the actions added to 'blocks').</summary>
        static IntPtr Array<T>(List<T> items, List<Action> blocks)
        {
            if (items.Count == 0) return IntPtr.Zero;
            int size = Marshal.SizeOf(typeof(T));
            IntPtr p = Marshal.AllocHGlobal(size * items.Count);
            for (int i = 0; i < items.Count; i++) Marshal.StructureToPtr(items[i], p + i * size, false);
            blocks.Add(() =>
            {
                for (int i = 0; i < items.Count; i++) Marshal.DestroyStructure(p + i * size, typeof(T));
                Marshal.FreeHGlobal(p);
            });
            return p;
        }
    }
}
