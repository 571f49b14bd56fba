// Stand-in for NGUI's EventDelegate: a callback kept in a list (a tween's onFinished, a trigger's
// onClick...), either a C# delegate or a method of a MonoBehaviour named as a scene would name
// it, with its parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
	}

	readonly Callback mCallback;
	readonly MonoBehaviour mTarget;
	readonly MethodInfo mMethod;
	readonly Parameter[] mParameters = new Parameter[0];

	public EventDelegate(Callback call) { mCallback = call; }

	// The method may take parameters: each gets a Parameter, whose obj is the argument.
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		if (target == null) return;
		mMethod = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (mMethod == null) return;
		mParameters = new Parameter[mMethod.GetParameters().Length];
		for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
	}

	public Parameter[] parameters { get { return mParameters; } }

	internal void Execute()
	{
		if (mCallback != null) { mCallback(); return; }
		if (mTarget == null || mMethod == null) return;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++) args[i] = mParameters[i].obj;
		mMethod.Invoke(mTarget, args);
	}

	// Adds the callback unless the list already holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.mCallback != null && d.mCallback.Equals(callback)) return d;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	// Runs every delegate of the list; the list may change while they run.
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}
