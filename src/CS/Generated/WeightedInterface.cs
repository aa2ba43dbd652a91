/// <summary>
/// Contract for items that carry a readable and writable float Chance.
/// </summary>
public interface WeightedInterface
{
	float Chance
	{
		get;
		set;
	}

}
