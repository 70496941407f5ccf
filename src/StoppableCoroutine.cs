/*
 * Wraps an enumerator so a running coroutine can be cut off from outside. Stop drops the inner
 * generator; after that, MoveNext returns false, Unity ends the coroutine, and Current throws.
 */
using System;
using UnityEngine;
using System.Collections;

public class StoppableCoroutine : IEnumerator {
	protected IEnumerator generator;
	
	public StoppableCoroutine(IEnumerator generator) {
		this.generator = generator;
	}
	
	public void Stop() {
		this.generator = null;
	}

	#region IEnumerator implementation
	public bool MoveNext ()
	{
		if (this.generator != null) {
			return this.generator.MoveNext();
		}
		return false;
	}
	
	public void Reset ()
	{
		if (this.generator != null) {
			this.generator.Reset();
		}
	}
	public object Current {
		get{
			if (this.generator != null) {
				return this.generator.Current;
			}
			throw new InvalidOperationException();
		}
	}
	#endregion
}

public static class StoppableCoroutineUtility {
	/// <summary>
	/// Extension-method form of the constructor.
	/// </summary>
	public static StoppableCoroutine MakeStoppable(this IEnumerator generator) {
		return new StoppableCoroutine(generator);
	}
}
