/*
 * At Start, fills the UILabel on the same object with the string table entry for m_code. An empty
 * code or a missing label does nothing. A code that is not in the table shows as @@ followed by
 * the code.
 */
using UnityEngine;

public class UIStringTableApplyer : MonoBehaviour {

    public string m_code;

    void Start() {
        setLabel ();
    }

    void setLabel() {
        var str_code = getCode ();

        if (string.IsNullOrEmpty (str_code)) {
            return;
        }

        var label = GetComponent<UILabel> ();
        if (null == label) {
            return;
        }

        //코드가 755인 경우에 755 나 75555 같은 값으로 나오니까 처리를 변경함
        if (SingletonMonoBehaviour<TableManager>.Instance.ExistString(str_code)) {
            label.text = SingletonMonoBehaviour<TableManager>.Instance.GetString (str_code);
        } else {
            label.text = "@@" + str_code;
        }
    }

    string getCode() {
        return m_code;
    }
}
