/*
 * Keeps SigMessage entries looked up by FileName, like a keyed table. Each method uses the first
 * entry whose FileName equals the key; reads return "" or false when none matches, and SetValue
 * normalizes the value before writing it.
 */
using System;
using System.Collections.Generic;

namespace Dialogs2
{
    class EntryList : List<SigMessage>
    {
        internal bool TryGetState(string key, out bool isStateOne, out bool isStateTwo)
        {
            SigMessage entry = Find(item => (item.FileName == key));
            // A Line value of 1 or 2 sets one flag; any other Line leaves both false yet still
            // returns true.
            isStateOne = entry == null ? false : entry.Line == 1;
            isStateTwo = entry == null ? false : entry.Line == 2;
            return (entry != null);
        }

        internal SigMessage FindEntry(string key)
        {
            return Find(item => (item.FileName == key));
        }

        internal string GetValue(string key)
        {
            SigMessage entry = Find(item => (item.FileName == key));
            if (entry == null)
            {
                return "";
            }

            return entry.Message;
        }

        internal bool IsTextField(string key)
        {
            SigMessage entry = Find(item => (item.FileName == key));
            if (entry == null)
            {
                return false;
            }

            return entry.IsTextType;
        }

        internal void SetValue(string key, string value)
        {
            // The pooled substring is replaced only when the value also ends with the second
            // pooled suffix, and then another pooled string is appended.
            if (value.Contains(StringPool.GetString(1831467)))
            {
                if (value.EndsWith(StringPool.GetString(1831490)))
                {
                    value = value.Replace(StringPool.GetString(1831467), StringPool.GetString(1831505)) + StringPool.GetString(1831548);
                }
            }

            // A non-empty value gets the pooled terminator appended unless it already ends with
            // it; an empty value stays empty.
            if (value != "")
            {
                if (!value.EndsWith(StringPool.GetString(5503)))
                {
                    value = value + StringPool.GetString(5503);
                }
            }

            // For an unknown key the value is dropped without error.
            SigMessage entry = Find(item => (item.FileName == key));
            if (entry != null)
            {
                entry.Message = value;
            }
        }

    }
}
