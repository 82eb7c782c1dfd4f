/*
 * Each frame, copies the on-screen keyboard's text into the child TextMesh named Content, opening
 * the keyboard on wake and on each click.
 */
using UnityEngine;

public class NameFieldController : MonoBehaviour
{
    private const string NameString = "Nhập tên của bạn...";
    private TouchScreenKeyboard _name;
    private TextMesh _content;


    void Awake()
    {
        _name = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
        _content = transform.Find("Content").GetComponent<TextMesh>();
        _content.text = NameString;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // From the first frame this replaces the placeholder set in Awake.
        _content.text = _name.text;
        Debug.Log(_name);
    }

    void OnMouseDown()
    {
        _name = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
    }
}
