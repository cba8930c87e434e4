/*
 * Demo script that, on Start, subscribes to the interstitial start and stop events of the LBNative
 * singleton and then wires buttons. Each event shows a TestMessageBox popup whose OK button closes
 * it again. Every Button under BtnsRoot gets a click handler that picks an LBNative call by the
 * button's name.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVILOR;

public class TestLBNative : MonoBehaviour
{
    [SerializeField]
    Transform BtnsRoot;

    void Start()
    {
        TORVILOR.LBNative.Instance.OnInterstitialStart += () =>
        {
            TestMessageBox.Show("开始播放插屏了", () => { TestMessageBox.Close(); });
        };
        TORVILOR.LBNative.Instance.OnInterstitialStop += () =>
        {
            TestMessageBox.Show("插屏停止", () => { TestMessageBox.Close(); });
        };

        InitBtnEvent();
    }

    void InitBtnEvent()
    {
        // Only direct children of BtnsRoot are scanned, so buttons nested deeper get no handler.
        for (int i = 0; i < BtnsRoot.childCount; i++)
        {
            var child = BtnsRoot.GetChild(i);
            if (child == null)
                continue;
            var btn = child.GetComponent<Button>();
            if (btn != null)
            {
                // Each listener captures its own btn, since btn is declared inside the loop, and
                // reads the name at click time, so renaming a button changes which case runs.
                btn.onClick.AddListener(() =>
                {
                    switch (btn.name)
                    {
                        case "Btn1":

                            LBNative.Instance.Start("com.xxx.xxx", "signature", true );    
                            break;
                        case "Btn2":
                            LBNative.Instance.CheckAppSignature("signature");
                            break;
                        case "Btn3":
                            LBNative.Instance.ShowInterstitial( InterstitialLocation.HomeScreen );
                            break;
                        // A button named Btn4 to Btn9, or with any name not listed, does nothing
                        // when clicked.
                        case "Btn4":

                            break;
                        case "Btn5":

                            break;
                        case "Btn6":

                            break;
                        case "Btn7":

                            break;
                        case "Btn8":

                            break;
                        case "Btn9":

                            break;                            
                    }
                });
            }
        }
    }
}
