/*
 * Fixed queue of reusable instances, filled with count new objects up front and never grown.
 */
using System;
using System.Collections.Generic;

public class SimplePool<T> where T : new()
{
    private Queue<T> _queue;

    public SimplePool(int count)
    {
        _queue = new Queue<T>(count);
        for (int i = 0; i < count; i++)
        {
            _queue.Enqueue(new T());
        }
    }
    
    /// <summary>
    /// Queue&lt;T&gt;.Dequeue throws when the queue is empty, so callers check IsEmpty first.
    /// </summary>
    public T Dequeue()
    {
        return _queue.Dequeue();
    }
    
    public void Enqueue(T element)
    {
        _queue.Enqueue(element);
    }
    
    public void EnqueueAll(List<T> elements)
    {
        for (int i = 0; i < elements.Count; i++)
        {
            Enqueue(elements[i]);
        }
    }
    
    /// <summary>
    /// Returns every element to the pool and then empties the caller's list.
    /// </summary>
    public void EnqueueAllAndClear(List<T> elements)
    {
        EnqueueAll(elements);
        elements.Clear();
    }

    public bool IsEmpty()
    {
        return _queue.Count <= 0;
    }
}
