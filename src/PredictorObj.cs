/*
 * Shows its sprite's object only while this transform's x lies between the walls defined in
 * GameplayController, checking every frame; positions exactly on a wall count as inside.
 */
using UnityEngine;

public class PredictorObj : MonoBehaviour
{
  [SerializeField]
  SpriteRenderer spriteRenderer;
  void Start()
  {
  }

  void Update()
  {
    CheckForBoundary();
  }

  void CheckForBoundary()
  {
    if (transform.position.x < GameplayController.LeftWall || transform.position.x > GameplayController.RightWall)
    {
      spriteRenderer.gameObject.SetActive(false);
    }
    else
    {
      spriteRenderer.gameObject.SetActive(true);
    }
  }

}
