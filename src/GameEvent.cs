/// <summary>
/// Base of every event raised through Events; an event's type picks the handlers it reaches.
/// </summary>
public class GameEvent
{
}
