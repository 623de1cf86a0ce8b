/*
 * When the player enters this trigger, it sets "Trigger" on every gate in unspecificGates, then on
 * at most one directional gate chosen by where the player stands relative to this object in the XZ
 * plane.
 */
using UnityEngine;

public class GateControl : MonoBehaviour
{
    public GameObject[] unspecificGates;

    public GameObject gateToTheLeft;
    public GameObject gateToTheRight;
    public GameObject gateToTheTop;
    public GameObject gateToTheBottom;

    void OnTriggerEnter( Collider other )
    {
        if( other.tag == "Player" )
        {
            // trigger all gates unspecific
            foreach( GameObject obj in unspecificGates )
            {
                obj.GetComponent<Animator>().SetBool( "Trigger", true );
            }

            // Vector from this object to the player on the ground plane; its y component holds
            // world z.
            Vector2 dirTemp = new Vector2( other.transform.position.x, other.transform.position.z ) - new Vector2( this.transform.position.x, this.transform.position.z );
            float magnitude = dirTemp.magnitude;
            Vector2 dir = dirTemp.normalized;

            // only one direction will be != 0
            if( dir.y == 0 ) //left right
            {
                if( dir.x<0 )
                {
                    if( gateToTheRight != null )
                        gateToTheRight.GetComponent<Animator>().SetBool( "Trigger", true );
                }
                else if( dir.x > 0 )
                {
                    if( gateToTheLeft != null )
                        gateToTheLeft.GetComponent<Animator>().SetBool( "Trigger", true );
                }
            }
            else if( dir.y != 0 )
            {
                // A player at lower z than this object triggers gateToTheTop, at higher z
                // gateToTheBottom; gates left null are skipped.
                if( dir.y < 0 )  //top bottom
                {
                    if( gateToTheTop != null )
                        gateToTheTop.GetComponent<Animator>().SetBool( "Trigger", true );
                }
                else if( dir.y > 0 )
                {
                    if( gateToTheBottom != null )
                        gateToTheBottom.GetComponent<Animator>().SetBool( "Trigger", true );
                }
            }
        }
    }
}
