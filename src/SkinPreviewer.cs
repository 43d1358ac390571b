using UnityEngine;
using UnityEngine.UI;
public class SkinPreviewer : MonoBehaviour
{
    // Start is called before the first frame update
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
        // The preview shows the equipped skin at first; buttons then switch it to skins 0 to 3.
        animator.SetInteger("skin_pre", playergold.skin);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void button01()
    {
        animator.SetInteger("skin_pre", 0);
    }
    public void button02()
    {
        animator.SetInteger("skin_pre", 1);
    }
    public void button03()
    {
        animator.SetInteger("skin_pre", 2);
    }
    public void button04()
    {
        animator.SetInteger("skin_pre", 3);
    }
}
