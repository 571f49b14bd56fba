/*
 * Keeps spare components of type T on a stack. The constructor prebuilds iCount inactive ones,
 * Create pops one or calls the factory when the stack is empty, and Remove pushes one back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Arr
{
    /// <summary>
    /// 컴포넌트 풀: 미리 만들어 두고 꺼내 쓴 뒤 돌려 놓는다
    /// </summary>
    public class ObjectPool<T> where T : Component
    {
        readonly Func<T> m_Create;
        readonly Stack<T> m_Free = new Stack<T>();

        public ObjectPool(int iCount, Func<T> create)
        {
            m_Create = create;
            for (int i = 0; i < iCount; i++)
            {
                T item = create();
                item.gameObject.SetActive(false);
                m_Free.Push(item);
            }
        }

        public T Create()
        {
            // Neither path activates the object; the caller turns it on.
            return m_Free.Count > 0 ? m_Free.Pop() : m_Create();
        }

        public void Remove(T item)
        {
            m_Free.Push(item);
        }
    }
}
