using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the scan panel in mode 1, or the AR panel after its permission check.
/// </summary>
public class CameraBtn : MonoBehaviour
{
    public Button scanBtn;   //扫一扫功能
    public Button arPanelBtn;

    // Start is called before the first frame update
    void Start()
    {
        arPanelBtn.onClick.AddListener(ARPanel.Show);
        scanBtn.onClick.AddListener(() => {
            ScanPanel.Show(1);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
