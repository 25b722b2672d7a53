using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace MercatorOutlook
{
    /// <summary>
    /// Items dragged or copied from Outlook (mails, attachments): "FileGroupDescriptor" gives their
    /// file names (string[]), "FileContents" their contents (MemoryStream[], same order); any other
    /// format is read as usual.
    /// </summary>
    public class OutlookDataObject
    {
        readonly System.Windows.Forms.IDataObject data;

        public OutlookDataObject(System.Windows.Forms.IDataObject data)
        {
            this.data = data;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int RegisterClipboardFormat(string format);

        public object GetData(string format)
        {
            switch (format)
            {
                case "FileGroupDescriptor":
                case "FileGroupDescriptorW":
                    bool unicode = format.EndsWith("W");
                    byte[] d = ((MemoryStream)data.GetData(format)).ToArray();
                    int count = BitConverter.ToInt32(d, 0), size = unicode ? 592 : 332;
                    string[] names = new string[count];
                    for (int i = 0; i < count; i++)
                    {
                        int at = 4 + i * size + 72;
                        string name = unicode ? Encoding.Unicode.GetString(d, at, 520) : Encoding.Default.GetString(d, at, 260);
                        names[i] = name.Substring(0, name.IndexOf('\0') < 0 ? name.Length : name.IndexOf('\0'));
                    }
                    return names;
                case "FileContents":
                    string[] files = (string[])GetData("FileGroupDescriptor");
                    MemoryStream[] streams = new MemoryStream[files.Length];
                    for (int i = 0; i < files.Length; i++) streams[i] = FileContents(i);
                    return streams;
                default:
                    return data.GetData(format);
            }
        }

        /// <summary>The content of item 'index', asked of the COM data object (as a stream or a global memory block).</summary>
        MemoryStream FileContents(int index)
        {
            ComTypes.FORMATETC f = new ComTypes.FORMATETC
            {
                cfFormat = (short)RegisterClipboardFormat("FileContents"),
                dwAspect = ComTypes.DVASPECT.DVASPECT_CONTENT,
                lindex = index,
                ptd = IntPtr.Zero,
                tymed = ComTypes.TYMED.TYMED_ISTREAM | ComTypes.TYMED.TYMED_HGLOBAL
            };
            ((ComTypes.IDataObject)data).GetData(ref f, out ComTypes.STGMEDIUM m);
            try
            {
                if (m.tymed == ComTypes.TYMED.TYMED_HGLOBAL)
                {
                    IntPtr p = GlobalLock(m.unionmember);
                    try
                    {
                        byte[] bytes = new byte[(int)GlobalSize(m.unionmember)];
                        Marshal.Copy(p, bytes, 0, bytes.Length);
                        return new MemoryStream(bytes);
                    }
                    finally
                    {
                        GlobalUnlock(m.unionmember);
                    }
                }
                ComTypes.IStream s = (ComTypes.IStream)Marshal.GetObjectForIUnknown(m.unionmember);
                s.Stat(out ComTypes.STATSTG stat, 1);
                byte[] buffer = new byte[stat.cbSize];
                s.Read(buffer, buffer.Length, IntPtr.Zero);
                Marshal.ReleaseComObject(s);
                return new MemoryStream(buffer);
            }
            finally
            {
                ReleaseStgMedium(ref m);
            }
        }

        [DllImport("kernel32.dll")] static extern IntPtr GlobalLock(IntPtr h);
        [DllImport("kernel32.dll")] static extern bool GlobalUnlock(IntPtr h);
        [DllImport("kernel32.dll")] static extern UIntPtr GlobalSize(IntPtr h);
        [DllImport("ole32.dll")]
        static extern void ReleaseStgMedium(ref ComTypes.STGMEDIUM medium);
    }
}
