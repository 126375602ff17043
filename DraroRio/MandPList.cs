/*
 * Keeps a recipe's move-and-park positions in a BindingList exposed through a BindingSource, with
 * ListLock guarding most reads and writes. While SortEnabled is on, DataSource_ListChanged sorts
 * each change as an add, edit or delete, using NewItems to tell them apart. Sort moves the changed
 * row to keep the positions ascending and reports the outcome through SortResponse. Sort detaches
 * the handler while it moves rows, so its own changes are not sorted again. Clear swaps in a new
 * list and binding source and turns sorting off.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DraroRio
{
    public class MandPList
    {
        public delegate void SortDelegate(SortCriteria sc);
        public SortDelegate SortResponse;

        public bool Updating { get; set; }

        public enum ChangeType
        {
           Add,
           Edit,
           Delete
        }

        /// <summary>
        /// Passed to SortResponse after each sort pass. OrgItem and OrgValue hold the changed row,
        /// and are left unset for a delete. DestIndex is where that row ended up, or Items.Count
        /// for a delete. Swapped is set only when the row moved, and Insert only when it went in
        /// before an existing row rather than at the end.
        /// </summary>
        public class SortCriteria
        {
            public int                                OriginalIndex;
            public int                                DestIndex;
            public bool                               Insert;
            public bool                               NewRow;
            public bool                               DeleteRow;
            public bool                               A;
            public bool                               Swapped;
            public float                              OrgValue;
            public ClassDef.MoveParkStruct            OrgItem;
        }

        BindingList<ClassDef.MoveParkStruct> Items = new BindingList<ClassDef.MoveParkStruct>();
        /// <summary>
        /// Clear replaces this object, so controls bound to the earlier instance keep showing the
        /// old list until rebound.
        /// </summary>
        public BindingSource DataSource = new BindingSource();
        private readonly object ListLock = new object();
        public int Attempts;
        private bool _SortEnabled;
        private bool Sorting;
        /// <summary>
        /// 1 after an ItemAdded that has not yet been sorted, 0 when no add is pending, and -1 for
        /// a moment while a deletion is sorted.
        /// </summary>
        private int NewItems;
        /// <summary>
        /// Tracks whether the handler is attached, so the handler is never attached twice and is
        /// never removed when it is not attached.
        /// </summary>
        private bool _SubScribed;

        // -----------------------------------------------------------------------

        public MandPList()
        {
            Updating = false;
            Attempts = 0;
            MaxRows  = 0;
            // Creates the first list and binding source. At this point nothing is attached, so
            // turning sorting off does nothing.
            Clear();
            SortResponse = null;
        }
        // -----------------------------------------------------------------------

        public bool Duplicate(float pos)
        {
            // Compares rounded values, so with Metric on, 12.2 and 12.7 both floor to 12 and count
            // as duplicates.
            pos = Round(pos);
            foreach (ClassDef.MoveParkStruct item in Items)
            {
                if (Round(item.Position) == pos)
                {
                    return true;
                }
            }
            return false;
        }
        // -----------------------------------------------------------------------

        private float Round(float bigPos)
        {
            if (GeneralSettings.Metric == true)
            {
                return (float)Math.Floor(bigPos);
            }
            // Floors to tenths, so 3.14 and 3.19 both give 3.1. Math.Floor goes downward, so -1.25
            // gives -1.3.
            return (float)(Math.Floor(bigPos * 10) / 10.0);
        }
        // -----------------------------------------------------------------------

        public float SpecificPosition(int index)
        {
            lock (ListLock)
            {
                 if (index < Items.Count)
                 {
                   return Items[index].Position;
                 }
                 // An index past the end gives -1 rather than an exception.
                 return -1;
            }
        }
        // -----------------------------------------------------------------------

        public float MaxValue
        {
            get
            {
                lock (ListLock)
                {
                 // The ends of the list give the extremes only while it is ascending, as Sort and
                 // AddSorted keep it. An empty list gives 0.
                 if (Items.Count > 0)
                 {
                    return Items[Items.Count-1].Position;
                 }
                   return 0;
                }
            }
        }
        // -----------------------------------------------------------------------

        public float MinValue
        {
            get
            {
                lock (ListLock)
                {
                    if (Items.Count > 0)
                    {
                    return Items[0].Position;
                    }
                    return 0;
                }
            }
        }
        // -----------------------------------------------------------------------

        public int MaxRows { get; set; }
        // -----------------------------------------------------------------------

        public bool SortEnabled
        {
            get { return _SortEnabled; }
            // Attaches or detaches the ListChanged handler on the current DataSource.
            set { _SortEnabled = value; SubscribeSortEvent(_SortEnabled); }
        }
        // -----------------------------------------------------------------------

        public void Clear()
        {
            lock (ListLock)
            {
                // This must come before DataSource is replaced, so the handler is removed from the
                // old source. Otherwise _SubScribed would stay true and the new source could never
                // be attached.
                SortEnabled = false;
                Sorting     = false;
                Items       = new BindingList<ClassDef.MoveParkStruct>();
                DataSource  = new BindingSource();
                DataSource.DataSource = Items;
            }
        }
        // -----------------------------------------------------------------------

        private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                if ((SortEnabled == true) && (Sorting == false))
                {
                    if (e.ListChangedType == ListChangedType.ItemAdded)
                    {
                        // A new row from AddNew is still blank, so sorting waits. The next change
                        // sorts it as an Add.
                        NewItems = 1;
                        return;
                    }
                    else if ((e.ListChangedType == ListChangedType.ItemDeleted) &&
                            (NewItems == 1))
                    {
                        // A deletion straight after an add is the cancelled blank row, so the
                        // pending add is dropped and nothing is sorted.
                        NewItems--;
                        return;
                    }

                    if ((e.ListChangedType == ListChangedType.ItemDeleted) &&
                        (NewItems == 0))
                    {
                        NewItems--;
                    }

                    Sorting = true;
                    // Tracing the counter: 1 gives Add, 0 gives Edit and -1 gives Delete, and the
                    // counter is reset before sorting.
                    ChangeType enType = (NewItems > 0) ? ChangeType.Add : ((NewItems == 0) ? ChangeType.Edit : ChangeType.Delete);
                    NewItems = 0;
                    Sort(e.NewIndex, enType);
                }
            }
            catch(Exception)
            {
                // Restores the state Sort would have left, so later changes are still sorted.
                SubscribeSortEvent(SortEnabled);
                Sorting = false;
            }
        }
        // -----------------------------------------------------------------------

        public void Commit()
        {
            // Commits the BindingSource's pending edit, such as a row started by AddNew, which can
            // raise the change events that trigger sorting.
            DataSource.EndEdit();
        }
        // -----------------------------------------------------------------------


        public void Sort(int Index, ChangeType enType)
        {
            // Detached so that the RemoveAt and Insert below do not re-enter the handler.
            SubscribeSortEvent(false);

            SortCriteria sc = new SortCriteria();
            sc.OriginalIndex = Index;
            sc.DestIndex     = Items.Count;
            sc.NewRow        = (enType == ChangeType.Add)    ? true : false;
            sc.DeleteRow     = (enType == ChangeType.Delete) ? true : false;

            if (sc.DeleteRow == false)
            {
                // Finds the first row greater than the changed one. For example, in [1,5,3,7] with
                // index 1, the value 5 is first exceeded by 7 at index 3.
                sc.OrgItem  = Items[Index];
                sc.OrgValue = sc.OrgItem.Position;
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Position > Items[Index].Position)
                    {
                        sc.DestIndex = i;
                        break;
                    }
                }

                if ((sc.DestIndex >= 0) & (sc.OriginalIndex >= 0 ))
                {
                    // Removing the original row shifts the later rows down by one. So in [1,5,3,7]
                    // the target 3 becomes 2, and removing then inserting gives [1,3,5,7].
                    if (sc.DestIndex > sc.OriginalIndex)
                    {
                        sc.DestIndex--;
                    }

                    if (sc.DestIndex != sc.OriginalIndex)
                    {
                        sc.Swapped    = true;
                        Items.RemoveAt(sc.OriginalIndex);

                        // When no row is greater, the target becomes Count-1. For example, [9,2,4]
                        // at index 0 gives target 2. After removal, 2 is not below 2 entries, so
                        // the row is appended, giving [2,4,9] with DestIndex 2.
                        int Entries = Items.Count;
                        if (sc.DestIndex < Entries)
                        {
                            Items.Insert(sc.DestIndex, sc.OrgItem);
                            sc.Insert = true;
                        }
                        else
                        {
                            Items.Add(sc.OrgItem);
                            sc.DestIndex = Entries;
                        }
                    }
                }
            }

            // Tells bound controls to reread every row, since several indexes may have changed.
            DataSource.ResetBindings(false);

            SubscribeSortEvent(true);
            Sorting = false;

            // Sent after Sorting is cleared and the handler is reattached, so the callback's own
            // edits are sorted again.
            if (SortResponse != null) { SortResponse(sc); }
        }
        // -----------------------------------------------------------------------

        public bool Add(float position, bool blIgnore = false)
        {
            lock (ListLock)
            {
                // Duplicates are judged on rounded positions. With blIgnore set, a duplicate is
                // added anyway.
                if ((Duplicate(position) == false) || (blIgnore == true))
                {
                   ClassDef.MoveParkStruct item = new ClassDef.MoveParkStruct(position);
                   // Appends without sorting. While sorting is on, the resulting ItemAdded only
                   // marks a pending add, so the next change is sorted as an Add.
                   Items.Add(item);
                   return true;
                }
                return false;
            }
        }
        // -----------------------------------------------------------------------

        public bool AddNewRow(float pos)
        {
            try
            {
                // Appends a blank row, Position 0, at the end. Edit then gives it its value, and
                // while sorting is on that change sorts it into place as an Add. Any exception
                // gives false.
                DataSource.AddNew();
                int index = DataSource.Count - 1;
                Edit(index, pos);
                return true;
            }
            catch
            {
                return false;
            }
        }
        // -----------------------------------------------------------------------

        public int AddSorted(float position)
        {
            lock (ListLock)
            {
               ClassDef.MoveParkStruct item = new ClassDef.MoveParkStruct(position);
                // Inserts before the first greater position, so equal values go after existing
                // ones. For example, adding 3 to [1,3,5] returns 2.
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Position > position)
                    {
                        Items.Insert(i, item);
                        return i;
                    }
                }
                Items.Add(item);
                // Appending at the end returns -1, not the new row's index.
                return -1;
            }
        }
        // -----------------------------------------------------------------------

        public string Insert(int index, float position)
        {
            lock (ListLock)
            {
                // Only inserts before an existing row, so an index equal to Count gives the
                // message. Use Add to append.
                if (index < Items.Count)
                {
                    ClassDef.MoveParkStruct item = new ClassDef.MoveParkStruct(position);
                    Items.Insert(index, item);
                    return string.Empty;
                }
                return Language.Translate("Cannot insert at index {0}", index);
            }
        }
        // -----------------------------------------------------------------------

        public int Count()
        {
            int intCount;
            lock (ListLock)
            {
                intCount = Items.Count;
            }
            return intCount;
        }
        // -----------------------------------------------------------------------

        public string strPos(int intIndex)
        {
           lock (ListLock)
           {
              if (Items.Count > intIndex)
              {
                 ClassDef.MoveParkStruct item = Items[intIndex];
                 // Formats with the current culture.
                 return item.Position.ToString();
              }
              return string.Empty;
           }
        }
        // -----------------------------------------------------------------------

        public bool Edit(int intIndex, float pos)
        {
            lock (ListLock)
            {
               if (Items.Count > intIndex)
               {
                  // MoveParkStruct is a struct, so the whole element is replaced rather than its
                  // Position set. The replacement raises the change that sorting reacts to.
                  ClassDef.MoveParkStruct item = new ClassDef.MoveParkStruct(pos);
                  Items[intIndex] = item;
                  return true;
               }
               return false;
           }
        }
        // -----------------------------------------------------------------------

        public int Remove(int intIndex)
        {
            lock(ListLock)
            {
                if (Items.Count > intIndex)
                {
                    Items.RemoveAt(intIndex);
                    // Returns the index above the removed row. For example, removing 3 gives 2,
                    // and removing row 0 or an index past the end gives 0.
                    if (intIndex > 0) { intIndex--; }
                    return intIndex;
                }
                return 0;
            }
        }
        // -----------------------------------------------------------------------

        private void SubscribeSortEvent(bool add)
        {
            if (add)
            {
                if (_SubScribed == false)
                {
                    DataSource.ListChanged += DataSource_ListChanged;
                    _SubScribed = true;
                }
            }
            else
            {
                if (_SubScribed)
                {
                    DataSource.ListChanged -= DataSource_ListChanged;
                    _SubScribed = false;
                }
            }
        }
    }
}
