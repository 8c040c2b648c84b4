/*
 * Spawns a ring of coins around a point, spins it, and later pulls the coins into the centre and
 * credits them to the run. OnStart must run first: it spawns the coins through the coin manager,
 * records them in the given cell, and parents them to a new holder object whose rotation carries
 * them. OnUpdate is then called each frame. After CollectAllCoins(manager), the ring shrinks and
 * every active coin is paid out half a second later. Release hands the coins back to the coin
 * manager's transform and destroys the holder.
 */
using UnityEngine;
using System.Collections.Generic;

//Generates a rotating ring of coins. 
public class CoinCircleGenerator 
{
    private int coinsInCircle = 30;
    private float ringSpeed = 5;
    public GameObject coin;
    private Coin[] coins;
    private float radius = 0.55f;
    private float moveTarget;
    private float currentMoveAmount;

    private GameObject coinHolder;
    private Transform coinHolderTran;
    private float timeTillCollect = 0.5f;
    private bool collected;

    public bool active;
    GameCoinManager m_CoinManager;
    stCell m_Cell;

    private float collectTime;
	
    public void OnStart(stCell cell, GameCoinManager coinManager,int amount,Vector3 startPos)
    {
        this.coinsInCircle = amount;
        m_Cell = cell;
        coinHolder = new GameObject();
        coinHolderTran = coinHolder.transform;
        coinHolderTran.position = startPos;
        coins = new Coin[coinsInCircle];
        for (int i = 0; i < coins.Length; i++)
        {
            // All coins spawn at the centre, and OnUpdate spreads them out as currentMoveAmount
            // eases toward radius.
            coins[i] = coinManager.SpawnCoin(new Vector3(0.0f, 0.0f, 0.0f) + startPos); 
            cell.m_Coins.Add(coins[i]);
            coins[i].transform.parent = coinHolderTran;
        }
        active = true;
        moveTarget = radius;
        collectTime = 0;
        collected = false;
        ringSpeed = 3;
    }

    public Vector3 GetRingPos()
    {
        if(coinHolderTran != null)
        {
            return coinHolderTran.position;
        }
        else
        {
            // When there is no holder, after Release or before OnStart, this reports a point 1000
            // units up.
            return Vector3.up * 1000;
        }
    }

    public void CollectAllCoins(GameCoinManager CoinManager)
    {
        if (!collected)
        {
            moveTarget = 0;
            collected = true;
            m_CoinManager = CoinManager;
            ringSpeed = 5;
        }
    }

    private void CollectAllCoins()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            if (coins[i].IsActive)
            {
                GameData.AddCoinsToRun(coins[i].MonetaryValue);

                if (GamePlayer.GamePlayerPlayerState == PlayerState.Flying)
                {
                    Mission.AddProgressToMissions(MissionType.CollectCoinsWithGlider, coins[i].MonetaryValue);
                }

                NMenuManager.Manager.UpdateCoinDisplay();

                GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
                // Each coin also adds 10 times the score multiplier, e.g. 30 coins at multiplier 2
                // add 600.
                GameData.AddScoreToRun(10 * GameData.ScoreMultiplier);

                // Coins are removed from the cell passed to OnStart, which need not be the
                // player's current cell.
                m_Cell.m_Coins.Remove(coins[i]);
                m_CoinManager.DestroyCoin(coins[i], CoinDestroyReason.PLAYER_PICKUP);
                // The coin sound plays once, and only when the last coin in the array is still
                // active.
                if (i == coins.Length - 1)
                {
                    GameAudioController.PlayCoin(false);
                }
            }
        }
        active = false;
    }

    public void OnUpdate()
    {
        // Closes a fraction deltaTime*ringSpeed of the gap each frame, e.g. about 5% at 60 fps
        // with speed 3.
        currentMoveAmount = Mathf.Lerp(currentMoveAmount, moveTarget, Time.deltaTime * ringSpeed);
        // Turns the holder one degree per call about its own centre, so the spin rate follows the
        // frame rate.
        coinHolderTran.RotateAround(coinHolderTran.position, Vector3.forward, 1f);
        if (collected)
        {
            if (collectTime > timeTillCollect)
            {
                CollectAllCoins();
            }
            else
            {
                collectTime += Time.deltaTime;
            }
        }

        for (int i = 0; i < coins.Length; i++)
        {
            // Spaces the coins evenly, e.g. 30 coins sit 12 degrees apart and coin 5 sits at 60
            // degrees.
            MoveAtAngle(coins[i], (360f / coins.Length) * i);
        }
    }

    public void Release()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            if (coins[i].transform != null)
            {
                coins[i].transform.parent = GameCoinManager.GetInstance().transform;
            }
        }
        GameObject.Destroy(coinHolder);
        coinHolderTran = null;
        active = false;
    }

    private void MoveAtAngle(Coin objectToMove, float angle)
    {
        if (objectToMove.IsActive)
        {
            angle = angle * Mathf.Deg2Rad;
            float moveXAmount = currentMoveAmount * Mathf.Cos(angle);
            float moveYAmount = currentMoveAmount * Mathf.Sin(angle);
            // The local position is written only while the ring is more than 0.1 from its target,
            // so near the end the coins stay fixed relative to the spinning holder.
            if (Mathf.Abs(currentMoveAmount - moveTarget) > 0.1f)
            {
                objectToMove.transform.localPosition = new Vector3(moveXAmount, moveYAmount, 0f);
            }
            objectToMove.UpdatePosition(objectToMove.transform.position);
        }
    }
}
