using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A list kept in the order of its comparer (equal items keep the order they came in).
/// </summary>
public class SortList<T> : IEnumerable<T>
{
    List<T> m_objItems = new List<T>();
    IComparer<T> m_objComparer;

    public SortList(IComparer<T> comparer)
    {
        m_objComparer = comparer;
    }

    public void Add(T item)
    {
        int index = m_objItems.Count;
        while (index > 0 && m_objComparer.Compare(m_objItems[index - 1], item) > 0)
        {
            index--;
        }
        m_objItems.Insert(index, item);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return m_objItems.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
