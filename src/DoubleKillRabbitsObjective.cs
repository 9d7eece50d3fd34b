/*
 * Counts multi-kill events toward a target of three. Double, triple and mega kill events each add
 * one through the same handler, and reaching the target completes the objective. The count is
 * restored from the saved store value through LoadValue and written back through SaveValue. The
 * base StartObjective calls LoadValue before the three listeners are added, and Completed, Failed
 * and Destroy each remove all three.
 */
using UnityEngine;

public class DoubleKillRabbitsObjective : Objective 
{
	public int Current = 0;	
	public int AmountToAchieve = 3;

	public DoubleKillRabbitsObjective(string Name) : base(Name)
	{
	}	
	
	public override void Update() 
	{
		Score = Current + " / " + AmountToAchieve;

		base.Update();
	}
	
	public override void StartObjective()
	{
		base.StartObjective();
		Events.instance.AddListener<RabbitDoubleKillEvent>(OnDoubleKill);
		Events.instance.AddListener<RabbitTripleKillEvent>(OnTripleKill);
		Events.instance.AddListener<RabbitMegaKillEvent>(OnMegaKill);
	}
	
	public override void Destroy()
	{
		Events.instance.RemoveListener<RabbitDoubleKillEvent>(OnDoubleKill);
		Events.instance.RemoveListener<RabbitTripleKillEvent>(OnTripleKill);
		Events.instance.RemoveListener<RabbitMegaKillEvent>(OnMegaKill);
	}
	
	public override void LoadValue()
	{
		base.LoadValue ();
		Current = StoreValue;
	}
	
	public override void SaveValue()
	{
		StoreValue = Current;
		base.SaveValue ();
	}
		
	public override void Completed()
	{
		base.Completed ();
		Events.instance.RemoveListener<RabbitDoubleKillEvent>(OnDoubleKill);
		Events.instance.RemoveListener<RabbitTripleKillEvent>(OnTripleKill);
		Events.instance.RemoveListener<RabbitMegaKillEvent>(OnMegaKill);
	}

	public override void Failed()
	{
		base.Failed();
		Events.instance.RemoveListener<RabbitDoubleKillEvent>(OnDoubleKill);
		Events.instance.RemoveListener<RabbitTripleKillEvent>(OnTripleKill);
		Events.instance.RemoveListener<RabbitMegaKillEvent>(OnMegaKill);
	}	
	
	/// <summary>
	/// Triple and mega kills count once, the same as a double. The handler never reads its
	/// argument, so null is passed.
	/// </summary>
	private void OnTripleKill(RabbitTripleKillEvent e)
	{
		OnDoubleKill(null);
	}
	
	private void OnMegaKill(RabbitMegaKillEvent e)
	{
		OnDoubleKill(null);
	}
	
	private void OnDoubleKill(RabbitDoubleKillEvent e)
	{
		AudioController.Play("Menu_Select");
		Current++;
		
		if (Current >= AmountToAchieve)
		{
			Completed();
		}
	}
}
