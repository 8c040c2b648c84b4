using UnityEngine;

/// <summary>
/// A pooled coin on the track; GameCoinManager spawns and recycles it.
/// </summary>
public class Coin : MonoBehaviour
{
	public int MonetaryValue = 1;
	
	/// <summary>
	/// True from its spawn until it is recycled.
	/// </summary>
	public bool IsActive { get; set; }
	
	/// <summary>
	/// World position kept for the pickup checks, refreshed by whoever moves the coin.
	/// </summary>
	public Vector3 Position { get; private set; }
	
	public AVManagedGameObject ManagedObject { get; set; }
	
	public void UpdatePosition(Vector3 position)
	{
		Position = position;
	}
}
