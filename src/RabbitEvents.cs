/*
 * Payload-free event types for scares and multi-kills, plus a killed event that carries the rabbit
 * that died.
 */
using UnityEngine;

public class RabbitScaredEvent : GameEvent
{
}

public class RabbitKilledEvent : GameEvent
{
	public Rabbit Rabbit;
}

public class RabbitDoubleKillEvent : GameEvent
{
}

public class RabbitTripleKillEvent : GameEvent
{
}

public class RabbitMegaKillEvent : GameEvent
{
}
