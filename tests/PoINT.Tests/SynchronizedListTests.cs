/*
 * Covers removal during enumeration, indexed insertion, and the queue's order and its behaviour
 * when empty.
 */
using System;
using PoINT.Threading;
using Xunit;

namespace PoINT.Tests
{
  public class SynchronizedListTests
  {
    [Fact]
    public void RemovingWhileEnumeratingDoesNotBreakTheEnumeration()
    {
      SynchronizedList<int> list = new SynchronizedList<int>();
      list.Add(1);
      list.Add(2);
      list.Add(3);

      // A List<T> enumerator would throw InvalidOperationException after the first Remove; here
      // all three removals must go through.
      lock (list.SyncObject)
      {
        foreach (int item in list)
        {
          list.Remove(item);
        }
      }

      Assert.Equal(0, list.Count);
    }

    [Fact]
    public void InsertPlacesAtTheIndexAndRefusesOneOutsideTheList()
    {
      SynchronizedList<string> list = new SynchronizedList<string>();
      list.Add("a");
      list.Add("c");
      list.Insert(1, "b");

      Assert.Equal("b", list[1]);
      Assert.Equal(new string[] { "a", "b", "c" }, list.ToArray());
      // Index 5 is past the end of the three items.
      Assert.Throws<ArgumentOutOfRangeException>(() => list.Insert(5, "x"));
    }

    [Fact]
    public void QueueHandsOutInOrderAndNullWhenEmpty()
    {
      SynchronizedQueue<string> queue = new SynchronizedQueue<string>();
      queue.Enqueue("first");
      queue.Enqueue("second");

      Assert.Equal("first", queue.Dequeue());
      Assert.Equal("second", queue.Dequeue());
      Assert.Equal(0, queue.Count);
      // An empty queue returns null instead of throwing.
      Assert.Null(queue.Dequeue());
    }
  }
}
