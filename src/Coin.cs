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
	
	public AVManagedGameObject ManagedObject { get; set; }
	
	/// <summary>
	/// The coin's transform already holds its place; nothing else keeps it.
	/// </summary>
	public void UpdatePosition(Vector3 position)
	{
	}
}
