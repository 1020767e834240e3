/*
 * Each frame, casts a ray from this object to target and calls BeTransparent on every Chunk-tagged
 * hit whose renderer object has AutoTransparent, so geometry in between stops hiding the target.
 */
using UnityEngine;

public class ClearSight : MonoBehaviour {
    public Transform target;
	
	// Update is called once per frame
	void Update () {
        float distance = Vector3.Distance(transform.position, target.position);
        // Limiting the ray to the distance keeps objects beyond the target from being hit.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, (target.position - transform.position).normalized, distance);
        
        foreach(RaycastHit h in hits)
        {
            if(h.transform.gameObject.tag == "Chunk")
            {
                Renderer rend = h.collider.GetComponent<Renderer>();
                if (rend == null)
                    continue;

                AutoTransparent r = rend.GetComponent<AutoTransparent>();

                if (r != null)
                    r.BeTransparent();
            }
        }
    }
}
