// Stand-in for the engine's coroutine types (UnityEngine): YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	/// <summary>Waits this many seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A scene load (or unload) in progress; a coroutine yielding it resumes when it is done.</summary>
	public class AsyncOperation : YieldInstruction {
		internal bool done;
		public bool allowSceneActivation = true;
	}

	/// <summary>A running routine: a stack of enumerators, the innermost running first.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingOn;
		double resumeAt;
		int lastFrame = -1;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop() {
			finished = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready {
			get {
				if (finished || lastFrame == Time.frameCount) return false;
				if (waitingOn is WaitForSeconds) return Time.timeD >= resumeAt - 1e-6;
				if (waitingOn is AsyncOperation) return ((AsyncOperation)waitingOn).done;
				if (waitingOn is Coroutine) return ((Coroutine)waitingOn).finished;
				return true;
			}
		}

		/// <summary>Runs the routine to its next yield.</summary>
		internal void Step() {
			lastFrame = Time.frameCount;
			waitingOn = null;
			while (stack.Count > 0) {
				bool more;
				try {
					more = stack.Peek().MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Stop();
					return;
				}
				if (finished) return;
				if (!more) { stack.Pop(); continue; }
				object y = stack.Peek().Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				waitingOn = y;
				if (y is WaitForSeconds) resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
				return;
			}
			Stop();
		}
	}
}
