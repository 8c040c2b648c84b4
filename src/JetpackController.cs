/*
 * Attaches a jetpack prefab to the rider's back bone and shows it in place of the cape. Setup must
 * run first: it loads and instantiates the prefab from Resources, takes its two flame particle
 * systems from JetpackParticles, fixes the jetpack's local pose and hides it. Jump then fires both
 * flames.
 */
using UnityEngine;

public class JetpackController : MonoBehaviour
{
	public Transform JetpackBone;
	public Material JetpackMat;

    private ParticleSystem leftFlame;
    private ParticleSystem rightFlame; 
	
	public GameObject Cape;

	GameObject Jetpack;
    bool isActive;

	public void Setup(Transform bmxBoy) {

		GameObject result = (GameObject)Object.Instantiate(Resources.Load("Powerups/Jetpack", typeof(GameObject)) as GameObject);
        if (result == null) 
		{
            Debug.LogError(" Issue loading GameObject from path: " + "Powerups/Jetpack");
        }

        this.Jetpack = result;
        if (Jetpack != null)
        {
            JetpackParticles particles = Jetpack.GetComponent<JetpackParticles>();
            this.leftFlame = particles.LeftFlame;
            this.rightFlame = particles.RightFlame;

            Jetpack.transform.parent = JetpackBone;
            Jetpack.transform.localPosition = new Vector3(-0.037f, 0.149f, 0);
            Jetpack.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Jetpack.SetActive(false);
        }
    }

    public void ShowJetpack()
    {
        // Repeated calls while the jetpack is shown do nothing.
        if (!isActive)
        {
            isActive = true;

            if (Cape != null)
            {
                Cape.SetActive(false);
            }

            if (Jetpack != null)
            {
                Jetpack.SetActive(true);
            }
        }
	}
	
	public void Jump()
	{
        leftFlame.Play();
        rightFlame.Play();
    }
	
	public void HideJetpack()
	{
        isActive = false;
        if (Cape != null)
        {
            Cape.SetActive(true);
        }

        if (Jetpack != null)
        {
            Jetpack.SetActive(false);
        }
	}

    /// <summary>
    /// Drops the reference without destroying the object; later Show and Hide calls then skip the
    /// jetpack but still toggle the cape.
    /// </summary>
    public void Cleanup()
    {
        Jetpack = null;
    }

    public bool IsActive()
    {
        return isActive;
    }
}
