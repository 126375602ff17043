/*
 * Keeps a numbered list of names in a BindingList, where each entry's key is its position and its
 * text is the 1-based number, a dot and a space, then the name. Each method takes ListLock, and
 * RemoveItem renumbers both keys and text after a removal so they stay matched to positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DraroRio
{
    public class ProductList
    {
        public BindingList<KeyValuePair<int, string>> Items = new BindingList<KeyValuePair<int, string>>();
        private readonly object ListLock = new object();
        public bool Updating;
        public int Attempts;

        public ProductList()
        {
            Updating = false;
            Attempts = 0;
        }
        public void Clear()
        {
            lock (ListLock)
            {
                // Replaces the instance instead of emptying it, so code holding the old reference
                // keeps the old items.
                Items = new BindingList<KeyValuePair<int, string>>();
                Attempts = 0;
            }
        }
        public void Add(String strValue)
        {
            lock (ListLock)
            {
                // The key is the next position; e.g. adding "Mix" to two items gives key 2 and
                // text "3. Mix".
                Int32 intIdx = Items.Count;
                String Value = IndexHeader(intIdx) + strValue;
                Items.Add(new KeyValuePair<int, string>(intIdx, Value));
            }
        }
        public String Name(Int32 index)
        {
            lock (ListLock)
            {
                // Strips this position's number header; an index outside the list returns an empty
                // string.
                if (index >= 0 & index < this.Items.Count) return Items[index].Value.Replace(IndexHeader(index), "");
                else return String.Empty;
            }
        }
        private String IndexHeader(int index)
        {
            return (index + 1).ToString() + ". ";
        }
        public int Count()
        {
            int ret;
            lock (ListLock)
            {
                ret = Items.Count;
            }
            return ret;
        }

        /// <summary>
        /// Returns the index to select next: one below the removed index, or 0 when index 0 was
        /// removed or the index is past the end.
        /// </summary>
        public int RemoveItem(int intIndex)
        {
            lock (ListLock)
            {
                if (this.Items.Count > intIndex)
                {
                    this.Items.RemoveAt(intIndex);
                    if (intIndex > 0) intIndex--;
                    // Keeps each text from its first dot on and puts the new number in front; e.g.
                    // removing index 1 from "1. A", "2. B", "3. C" leaves "1. A", "2. C" with keys
                    // 0 and 1.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        String text = Items[i].Value;
                        int Idx = text.IndexOf(".");
                        int len = text.Length - Idx;
                        String strText = (i + 1).ToString() + text.Substring(Idx, len);
                        KeyValuePair<Int32, String> item = new KeyValuePair<int, String>(i, strText);
                        Items[i] = item;
                    }
                    return intIndex;
                }
                else
                {
                    return 0;
                }
            }
        }
        public Boolean RenameItem(int intIndex, String strName)
        {
            lock (ListLock)
            {
                if (Items.Count > intIndex)
                {
                    // Uses the stored key for the header, which equals the position while the list
                    // changes only through these methods.
                    int KeyID = ((KeyValuePair<Int32, String>)Items[intIndex]).Key;
                    String strText = IndexHeader(KeyID) + strName;
                    KeyValuePair<Int32, String> item = new KeyValuePair<int, String>(KeyID, strText);
                    Items[intIndex] = item;
                    return true;
                }
                return false;
            }
        }
    }
}
