/*
 * Keeps a list of prefab instances under one parent and hands out existing ones instead of
 * creating new objects. There are two separate ways an element counts as free. It can be inactive,
 * which GetFree, Clear, GetLast, ClearLast and GetActiveList use. Or it can sit exactly at
 * hiddenUIPosition, which GetFreeHiddenObject and ClearHiddenObject use. Elements are only ever
 * added, never removed or destroyed. When a lookup finds nothing free, the list grows if
 * autoIncrement is set; otherwise the lookup returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool<T> where T : MonoBehaviour
{
    private List<T> _pool;

    private GameObject _prefab;

    private Transform _parent;

    /// <summary>
    /// Goes up on every GetFree or GetFreeHiddenObject call, down on ClearLast, and back to 0 on
    /// either clear; it is never recounted from the elements' real states.
    /// </summary>
    private int _count;
    public List<T> elements => _pool;
    public int Count => _count;

    private bool _autoIncrement;

    public Vector3 hiddenUIPosition = Vector3.down * 10;

    public Pool(GameObject g, int preferedSize, Transform parent, bool autoIncrement = true)
    {
        _pool = new List<T>();

        _prefab = g;
        _parent = parent;

        _autoIncrement = autoIncrement;

        for (int i = 0; i < preferedSize; i++)
            AddElementInPool();
    }

    private T AddElementInPool()
    {
        GameObject go = Object.Instantiate(_prefab, _parent);

        // New instances start inactive, so GetFree sees them as free; they are not moved to
        // hiddenUIPosition.
        if (go.activeSelf)
            go.SetActive(false);

        T p = go.GetComponent<T>();
        _pool.Add(p);

        return p;
    }

    public void Clear()
    {
        _count = 0;

        for (int i = 0; i < _pool.Count; i++)
            _pool[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the first inactive element but leaves it inactive, so the caller must activate it,
    /// or the next call returns the same element.
    /// </summary>
    public T GetFree()
    {
        _count++;

        for (int i = 0; i < _pool.Count; i++)
        {
            if (!_pool[i].gameObject.activeSelf)
                return _pool[i];
        }

        if (!_autoIncrement)
            return null;

        return AddElementInPool();
    }

    public List<T> GetActiveList()
    {
        List<T> _elements = new List<T>();

        for (int i = 0; i < _pool.Count; i++)
        {
            if (_pool[i].gameObject.activeSelf)
                _elements.Add(_pool[i]);
        }

        return _elements;
    }

    public T GetLast()
    {
        // Scans from the end, so this is the active element with the highest index.
        for (int i = _pool.Count - 1; i >= 0; i--)
        {
            if (_pool[i].gameObject.activeSelf)
                return _pool[i];
        }

        return null;
    }

    public void ClearLast()
    {
        for (int i = _pool.Count - 1; i >= 0; i--)
        {
            if (_pool[i].gameObject.activeSelf)
            {
                _pool[i].gameObject.SetActive(false);
                _count--;
                return;
            }
        }
    }

    public void ClearHiddenObject()
    {
        _count = 0;

        for (int i = 0; i < _pool.Count; i++)
            _pool[i].transform.position = hiddenUIPosition;
    }

    public T GetFreeHiddenObject()
    {
        _count++;

        for (int i = 0; i < _pool.Count; i++)
        {
            // Unity's Vector3 equality allows a tiny tolerance; freshly added instances match only
            // after ClearHiddenObject has moved them here.
            if (_pool[i].transform.position == hiddenUIPosition)
                return _pool[i];
        }

        if (!_autoIncrement)
            return null;

        return AddElementInPool();
    }
}
