/// <summary>
/// Callback that receives an advert slot id as a string.
/// </summary>
public delegate void EventAdImage(string slotId);
