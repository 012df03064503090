/// <summary>
/// The other half of the heap: moves an item down below any child that compares greater, the
/// mirror of SortUp.
/// </summary>
public partial class Heap<T> where T:IHeapItem<T>
{
    void SortDown(T item)
    {
        while (true)
        {
            int childIndexLeft = item.HeapIndex * 2 + 1;
            int childIndexRight = item.HeapIndex * 2 + 2;
            if (childIndexLeft >= currentItemCount)
            {
                return;
            }
            int swapIndex = childIndexLeft;
            if (childIndexRight < currentItemCount && items[childIndexLeft].CompareTo(items[childIndexRight]) < 0)
            {
                swapIndex = childIndexRight;
            }
            if (item.CompareTo(items[swapIndex]) < 0)
            {
                Swap(item, items[swapIndex]);
            }
            else
            {
                return;
            }
        }
    }
}
