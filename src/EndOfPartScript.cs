using UnityEngine;

public class EndOfPartScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    
    }
    
    // Update is called once per frame
    void Update()
    {
    
    }
    
    public void OnNextClicked()
    {
    }
    
    public void OnShareClicked()
    {
        // Share goes through the shared FBUtils instance; this screen holds no Facebook state of
        // its own.
        Singleton<FBUtils>.Instance.MakeShare();
    }
}
