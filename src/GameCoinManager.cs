using UnityEngine;

/// <summary>
/// Spawns the run's coins from CoinPrefab through the PoolingManager and recycles them.
/// </summary>
public class GameCoinManager : MonoBehaviour
{
	/// <summary>
	/// Template object carrying a Coin component.
	/// </summary>
	public GameObject CoinPrefab;
	
	private static GameCoinManager Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	public static GameCoinManager GetInstance()
	{
		return Instance;
	}
	
	public Coin SpawnCoin(Vector3 position)
	{
		AVManagedGameObject managedObject = PoolingManager.Create(CoinPrefab, position);
		Coin coin = managedObject.gameObject.GetComponent<Coin>();
		coin.ManagedObject = managedObject;
		coin.IsActive = true;
		return coin;
	}
	
	public void DestroyCoin(Coin coin, CoinDestroyReason reason)
	{
		coin.IsActive = false;
		PoolingManager.Recycle(coin.ManagedObject);
	}
}
