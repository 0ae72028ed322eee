/*
 * Turns this object, an arrow, toward the waypoint the player should head for. Start collects
 * every object tagged ArrowNode. Each frame, Update picks the node nearest the player. If that
 * node links to a next node, Update switches to the next node once the player is past the near
 * node or heading toward the next one. RotateArrow then eases the rotation toward the chosen node
 * on the horizontal plane.
 */
using UnityEngine;
public class ArrowBehaviour : MonoBehaviour
{
  /// <summary>
  /// Slack subtracted from the squared path via the player. It makes switching to the next node
  /// easier.
  /// </summary>
  private const float nodeRange = 700f;

  public Transform player;

  private ArrowNode[] arrowNodes;

  private ArrowNode closeNode;




  void Start()
  {
    GameObject[] nodeObjects = GameObject.FindGameObjectsWithTag("ArrowNode");
    arrowNodes = new ArrowNode[nodeObjects.Length];

    int index = 0;

    foreach (GameObject nodeObj in nodeObjects)
    {
      arrowNodes[index++] = nodeObj.GetComponent<ArrowNode>();
    }

    closeNode = SearchNearTarget();
  }

  void Update()
  {
    //最も近いアローのノードを選択
    closeNode = SearchNearTarget();

    //通る予定のノード
    ArrowNode targetNode = closeNode;

    //近いアローノードに目的地が設定されているか
    if (closeNode.targetNode != null)
    {
      var playerPosition = player.position;
      // Only the player's height is zeroed; the node positions keep theirs.
      playerPosition.y = 0;

      var closeNodePosition = closeNode.transform.position;

      var targetNodePosition = closeNode.targetNode.transform.position;

      var closeToPlayer = playerPosition - closeNodePosition;
      var playerToTarget = targetNodePosition - playerPosition;
      var closeToTarget = targetNodePosition - closeNodePosition;

      var closeToPlayerSqrMag = closeToPlayer.sqrMagnitude;
      // The two squared legs through the player, less 700, fall below the squared direct length
      // when the player's angle between the nodes is near or above 90 degrees. For example, take
      // the node at origin, the next node at (30,0,0) and the player at (15,0,5): 250 - 700 + 250
      // = -200, which is below 900, so the next node is chosen.
      var viaPlayerSqrMag = playerToTarget.sqrMagnitude - nodeRange + closeToPlayerSqrMag;
      var closeToTargetSqrMag = closeToTarget.sqrMagnitude;

      if (viaPlayerSqrMag < closeToTargetSqrMag)
      {
        targetNode = closeNode.targetNode;
      }
      else if (Vector3.Angle(closeToPlayer, closeToTarget) <= 60)
      {
        targetNode = closeNode.targetNode;
      }
    }
    RotateArrow(targetNode);
  }

  private void RotateArrow(ArrowNode node)
  {
    //向かって欲しい方向をプレイヤーから見たベクトルで計算してるので要注意
    var targetRotationVector = node.transform.position - player.position;
    //Y軸は見ない
    targetRotationVector.y = 0;
    Quaternion targetRotation = Quaternion.LookRotation(targetRotationVector);
    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 5.0f);
  }

  private ArrowNode SearchNearTarget()
  {
    var shortestDist = Mathf.Infinity;
    float dist;

    ArrowNode shortestNode = null;

    foreach(var node in arrowNodes)
    {      
      // Strict < keeps the first of equally near nodes, and the method returns null when there are
      // no nodes.
      dist = (node.transform.position - player.position).sqrMagnitude;

      if(dist < shortestDist)
      {
        shortestDist = dist;
        shortestNode = node;

      }

    }

    return shortestNode;
  }
}
