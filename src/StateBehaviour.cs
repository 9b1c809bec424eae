/*
 * A generic base for a per-frame state machine over a struct type T, normally an enum. Subclasses
 * fill definedStates with StateDefine entries, each pairing a state with an enter handler, an
 * optional update handler and an optional end handler. NextState records the new state, its
 * parameter and its entry. Update then runs, one per frame, the previous state's end handler, then
 * the new state's enter handler, then the update handler on every later frame until EndState.
 * Nothing runs while Time.timeScale is zero or less, unless ignoreTimeScale is set.
 */
using UnityEngine;
using System;

public abstract class StateBehaviour<T> : MonoBehaviour where T : struct
{
	public class StateDefine
	{
		public delegate void StateHandler(object param);
		public delegate void UpdateHandler();
		public delegate void EndHandler();
		
		public StateDefine(T state, StateHandler handler, UpdateHandler updateHandler = null, EndHandler endHandler = null)
		{
			this.state = state;
			this.handler = handler;
			this.updateHandler = updateHandler;
			this.endHandler = endHandler;
		}
		
		public T state;
		public StateHandler handler;
		public UpdateHandler updateHandler;
		public EndHandler endHandler;
	}
	
	public bool ignoreTimeScale = false;
	
	/// <summary>
	/// mChangeState stays true until the enter handler has run; mComplete is true when no state is
	/// active.
	/// </summary>
	private bool mChangeState = false;
	private bool mComplete = true;
	private T mState;
	private StateDefine.EndHandler mEndFunc = null;
	/// <summary>
	/// mEndFunc belongs to the current state; mLastEndFunc is the previous state's end handler,
	/// waiting to run on the next Update.
	/// </summary>
	private StateDefine.EndHandler mLastEndFunc = null;
	private object mParam = null;
	private StateDefine mDefine;
	
	protected StateDefine[] definedStates;
	
	public T state
	{
		get
		{
			return mState;
		}
	}
	
	void Update()
	{
		if(!ignoreTimeScale && Time.timeScale <= 0.0f)
			return;
		
		if(!mComplete && mDefine != null)
		{	
			// The previous state's end handler takes a frame of its own, so the new state's enter
			// handler runs one frame after NextState.
			if(mLastEndFunc != null)
			{
				mLastEndFunc();
				mLastEndFunc = null;
			}
			// call state handler
			else if(mChangeState)
			{
				mChangeState = false;
				if(mDefine.handler != null)
					mDefine.handler(mParam);
			}
			// call state update
			else
			{
				if(mDefine.updateHandler != null)
					mDefine.updateHandler();
			}
		}
		else
		{
			// After EndState, a pending end handler still runs here. The ended state's own end
			// handler stays in mEndFunc and runs only once another state is entered.
			if(mLastEndFunc != null)
			{
				mLastEndFunc();
				mLastEndFunc = null;
			}
		}
	}
	
	private StateDefine GetStateDefine(T state)
	{
		// Array.Find returns null when no entry matches, as does an empty or missing array.
		if(definedStates != null && definedStates.Length > 0)
			return System.Array.Find<StateDefine>(definedStates, (StateDefine define) => 
				{
					return state.Equals(define.state);
				});
		return null;
	}
	
	public void SetState(T state, object param = null)
	{
		NextState(state, param);
	}
	
	protected void NextState(T state, object param = null)
	{
		mParam = param;
		mState = state;
		mDefine = GetStateDefine(state);
		mComplete = false;
		mChangeState = true;
		mLastEndFunc = mEndFunc;
		// The state must have an entry in definedStates; otherwise mDefine is null and this line
		// throws after the fields above have already changed.
		mEndFunc = mDefine.endHandler;
	}
	
	public void EndState()
	{
		mParam = null;
		mDefine = null;
		mComplete = true;
		mChangeState = false;
	}
}
