/*
 * Emits one particle from a child ParticleSystem every 0.2 seconds, starting after the first frame
 * ends, each particle rotated to this transform's y angle plus modRotation.
 */
using UnityEngine;
using System.Collections;

namespace SWS

{

  public class PathIndicator : MonoBehaviour

  {

    public float modRotation;



    private ParticleSystem pSys;



    // Use this for initialization

    void Start()

    {

      pSys = GetComponentInChildren<ParticleSystem>();

      StartCoroutine("EmitParticles");

    }



    IEnumerator EmitParticles()

    {

      yield return new WaitForEndOfFrame();

      while (true)

      {

        // For example, a y angle of 90 with modRotation 90 gives 180° × Deg2Rad ≈ 3.14 radians.
        float rot = (transform.eulerAngles.y + modRotation) * Mathf.Deg2Rad;

        pSys.startRotation = rot; //these particle rotation need to be converted to radian

        pSys.Emit(1);

        yield return new WaitForSeconds(0.2f);

      }

    }

  }
}
