/*
 * Switches crossPteranodon on once the pteranodon comes within about 4.5 units (20 squared) of
 * this object.
 */
using UnityEngine;

public class CrossPteranodonObserver : MonoBehaviour {

  public Transform pteranodon;

  public GameObject crossPteranodon;

  void Start()
  {
    
  }

  void Update () {

    if(!crossPteranodon.activeSelf)
    {
      var diff = pteranodon.position - transform.position;
      
      if(diff.sqrMagnitude < 20.0f)
      {
        crossPteranodon.SetActive(true);
      }
    }
  }
}
