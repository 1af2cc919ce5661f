using UnityEngine;

public class LORLEZAPublisherActiver : MonoBehaviour
{
    [SerializeField,
    EnumFlag]
    public en_Publisher ActiveFor = (en_Publisher)~0;

    public void Awake()
    {
        RefreshActive();
    }

    public void RefreshActive()
    {
        if((ActiveFor & en_Publisher.LORLEZA) != 0)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
}
