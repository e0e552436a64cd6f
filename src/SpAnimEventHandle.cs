/*
 * Triggers an emission from the assigned particle emitter whenever ShowEffect runs.
 */
using UnityEngine;

public class SpAnimEventHandle : MonoBehaviour {

	public	ParticleEmitter fx;

	void ShowEffect(){

		fx.Emit();
	}
}
