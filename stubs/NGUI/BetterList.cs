// Stand-in for NGUI's BetterList<T>: a growable list whose length is the field size.
using System.Collections.Generic;

public class BetterList<T>
{
	T[] mBuffer = new T[8];
	public int size;

	public T this[int i] { get { return mBuffer[i]; } }

	public void Add(T item)
	{
		if (size == mBuffer.Length) System.Array.Resize(ref mBuffer, mBuffer.Length * 2);
		mBuffer[size++] = item;
	}

	// Removes the first item equal to the given one.
	public bool Remove(T item)
	{
		EqualityComparer<T> eq = EqualityComparer<T>.Default;
		for (int i = 0; i < size; i++)
		{
			if (!eq.Equals(mBuffer[i], item)) continue;
			size--;
			System.Array.Copy(mBuffer, i + 1, mBuffer, i, size - i);
			mBuffer[size] = default(T);
			return true;
		}
		return false;
	}

	public void Clear()
	{
		System.Array.Clear(mBuffer, 0, size);
		size = 0;
	}
}
