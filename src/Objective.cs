/*
 * Base for game objectives, holding a name, score and description text, an optional timer and an
 * integer persisted in PlayerPrefs under StoreID. StartObjective loads the stored value and starts
 * the tick sound when the timer is enabled. Update advances the timer and calls Failed once it
 * runs out. Completed and Failed raise ObjectiveCompleteEvent or ObjectiveFailedEvent, and
 * subclasses override these hooks to add listeners and counters.
 */
using UnityEngine;

public class Objective
{

	public string Name;
	private bool isCompleted = false;
	public string Unlock = string.Empty;
	public string StoreID;
	public int StoreValue; 
	public string Score = string.Empty;
	public string Description = string.Empty;

	public ObjectiveTimer Timer = new ObjectiveTimer();

	public string Level = string.Empty;

	public Objective(string Name)
	{
		Debug.Log ("Creating Objective " + Name);
		this.Name = Name;
	}

	public virtual void Reset()
	{
		isCompleted = false;
		Timer.Reset();
	}

	public virtual void LoadValue()
	{
		// With no StoreID nothing is read or written, and StoreValue keeps whatever it held.
		if (StoreID != null)
		{
			StoreValue = PlayerPrefs.GetInt(StoreID);
		}
	}

	public virtual void SaveValue()
	{
		if (StoreID != null)
		{
			PlayerPrefs.SetInt(StoreID, StoreValue);
		}
	}

	public virtual void Destroy()
	{
		Debug.Log ("Objective Destroyed " + Name);
	}

	public virtual void Completed()
	{
		Debug.Log ("Objective Completed " + Name);

		// Only the first call raises the complete event; later calls just log.
		if (!isCompleted)
		{
			isCompleted = true;

			if (Timer.Enabled)
			{
				AudioController.Stop("Tick");
			}
			Events.instance.Raise(new ObjectiveCompleteEvent());
		}
	}

	public virtual void Failed()
	{
		AudioController.Play("ObjectiveFailed");

		Debug.Log ("Objective Failed");
		if (Timer.Enabled)
		{
			AudioController.Stop("Tick");
			Timer.Reset();
		}

		Events.instance.Raise(new ObjectiveFailedEvent());
	}

	public bool IsCompleted()
	{
		return isCompleted;
	}

	public virtual void Update()
	{
		Timer.Update();
		if (Timer.OutOfTime)
		{
			Failed();
		}
	}

	public virtual void DrawUI()
	{
		Timer.DrawUI();
	}

	public virtual void StartObjective()
	{
		Debug.Log ("Starting Objective " + Name);

		LoadValue();

		if (Timer.Enabled)
		{
			AudioController.Play("Tick");
		}
	}
}
