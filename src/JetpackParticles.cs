/*
 * Holds the jetpack prefab's two flame systems for JetpackController.Setup to read.
 */
using UnityEngine;

public class JetpackParticles : MonoBehaviour
{
    public ParticleSystem LeftFlame;
    public ParticleSystem RightFlame; 
}
