using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

public class QBSmoothFollow : MonoBehaviour 
{
    // The target we are following
    public GameObject m_player;
    private GameObject m_target;

    // The distance in the x-z plane to the target
    public Vector3 camOffset = new Vector3(-3f, 0f, -2f);
    public float speed = 1f;
    public float acceleration = 0.01f;

    // fstructures to dmake it smooth
    private Vector3 targetPosCheck;
    private IEnumerator coroutine;

    //Move bool
    public bool moveActivated = false;
    public float distanceToMove;
    public float distancLeft;

    void Start()
    {
        //remove smooth come in if game is started through restart button
        if (string.Equals(SceneManager.GetActiveScene().name, "StartScene"))
        {
            Vector3 targetPos = new Vector3(HardcoreModeStartScene.PlayerPos.x, transform.position.y, HardcoreModeStartScene.PlayerPos.z) + camOffset;
            transform.position = targetPos;
        }
    }

    void Update()
    {

    }

    void LateUpdate()
    {
        if (moveActivated)
        {
            Vector3 targetPos = new Vector3(m_target.transform.position.x, transform.position.y, m_target.transform.position.z) + camOffset;

            distancLeft = Vector3.Distance(transform.position, targetPos);
            if (distancLeft <= 0.05)
            {
                transform.position = (targetPos);
            }

            //move cam from actual pos. in direction to last quater distance
            Vector3 direction = targetPos - transform.position;
            direction.Normalize();
            Vector3 velocity = transform.position + (direction * speed * Time.deltaTime * Mathf.Max(0.1f, distancLeft));

            //move the cam
            transform.position = velocity;
        }
    }

    public void setNewTarget(GameObject target, float pDuration)
    {
        this.m_target = target;

        Vector3 targetPos = new Vector3(m_target.transform.position.x, m_target.transform.position.y, m_target.transform.position.z) + camOffset;
        distanceToMove = Vector3.Distance(transform.position, targetPos);
    }

    public void setFollowMode(bool active)
    {
        moveActivated = active;
    }

    public IEnumerator SmoothMove(Vector3 pStartPos, Vector3 pEndPos, float pDuration)
    {
        float t = 0.0f;

        while (t <= 1.0f)
        {
            t += Time.deltaTime / pDuration;
            transform.position = Vector3.Lerp(pStartPos, pEndPos, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return null;
        }
    }

	public void MoveTo(Vector3 pos, float duration)
	{
		StartCoroutine(AnimateMoveTo(transform, transform.position, pos + camOffset, duration, 0.0f));
	}

    // Move an object from position A to position B
	private IEnumerator AnimateMoveTo(Transform trans, Vector3 fromPos, Vector3 toPos, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);

		// Speeds up in the middle
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
		{
			float easeT = t * t * (3.0f - 2.0f * t);

			trans.position = Vector3.Lerp(fromPos, toPos, easeT);
			yield return null;
		}

		trans.position = toPos;
	}

    public GameObject getTarget()
    {
        //get target for cam switch
        return m_target;
    }
    public void SetPosition(Vector3 pos)
    {
        transform.position = new Vector3(pos.x, transform.position.y, pos.z) + camOffset;
    }
}
