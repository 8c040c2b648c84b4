/*
 * Switches a character between two sets of accessory objects, showing the idle set and hiding the
 * run set or the reverse. Awake applies the idle look, so a new instance starts idle.
 */
using UnityEngine;

public class AccessoriesController : MonoBehaviour {

    [SerializeField]
    private GameObject [] idleAccessories;
    [SerializeField]
    private GameObject[] runAccessories;

	// Use this for initialization
	void Awake () 
	{
        EquipIdleAccessories();
	}
	
    public void EquipIdleAccessories() 
	{
        foreach (GameObject go in idleAccessories) 
		{
            go.SetActive(true);
        }

        foreach (GameObject go in runAccessories) 
		{
            go.SetActive(false);
        }
    }	
	
    public void EquipRunAccessories() 
	{
        foreach (GameObject go in idleAccessories) 
		{
            go.SetActive(false);
        }

        foreach (GameObject go in runAccessories) 
		{
            go.SetActive(true);
        }
    }

}
