/*
 * Extends the helmet setup by also hiding one optional extra object on the character, if one is
 * assigned.
 */
using UnityEngine;

public class HelmetControllerFootballer: HelmetController
{
    public GameObject OptionalItemToDisable;
	
	public override void Setup(GameObject Helmet, GameObject MagnetHelmet, Transform bmxBoy)
	{
		base.Setup(Helmet, MagnetHelmet, bmxBoy);
		if(OptionalItemToDisable != null)
		{
			OptionalItemToDisable.SetActive(false);
		}	
	}
}
