/*
 * On Start, scales the positions of this object's direct children component-wise by
 * multiplyPosition, then optionally moves this object to the origin.
 */
using UnityEngine;


public class ReLayout : MonoBehaviour

{

    public bool resetPosition = true;
    public Vector3 multiplyPosition = new Vector3(100.0f, 1.0f, 100.0f);


    void Start()
    {

        Transform[] childArray =  GetComponentsInChildren<Transform>();

        foreach (Transform child in childArray)

        {

            // GetComponentsInChildren also returns this object's own transform and all deeper
            // descendants; this test keeps only direct children.
            if (child.parent == this.gameObject.transform)

            {

                //We found a child :D

                child.transform.position = new Vector3(

                    child.transform.position.x * multiplyPosition.x,

                    child.transform.position.y * multiplyPosition.y,

                    child.transform.position.z * multiplyPosition.z

                );

            }

        }



        if (resetPosition)

        {

            this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);

        }

    }

}
