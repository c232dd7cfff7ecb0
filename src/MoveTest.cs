using UnityEngine;

public class MoveTest : MonoBehaviour
{
    /// <summary>
    /// Unity fires this only when release is over the pressed collider.
    /// </summary>
    private void OnMouseUpAsButton()
    {
    }

    private void OnMouseDown()
    {
    }

    // Start is called before the first frame update
    void Start()
    {        
    }

    // Update is called once per frame
    void Update()
    {        
    }
}
