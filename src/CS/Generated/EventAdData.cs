/// <summary>
/// Callback type with no arguments and no result, for advert data.
/// </summary>
public delegate void EventAdData();
