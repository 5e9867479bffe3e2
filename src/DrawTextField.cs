using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Single-line input with a placeholder and key-triggered messages while focused.
/// </summary>
[ExecuteInEditMode]
public class DrawTextField : MonoBehaviour
{
    public string text = string.Empty; //Текст
    public string placeHolder = string.Empty; //Placeholder
	public int font=1;//Размер шрифта
    public float X = 50; //Координаты
    public float Y = 50;
    public float Width = 20; //Размеры
    public float Height = 20;
    public float ScreenBalansWidth = 1024;//Разрешение экрана для которого полностью авторизованы координаты
    public float ScreenBalansHeight = 768;
	public float angle; //Угол наклона текста
    public List<TextFieldBroadCast> broadCast;
	public Color color=new Vector4(1,1,1,1); //Цвет. Данное свойство будет дополнением к цвету текстуры.
    private float scrinBalansWidth = 1024;
    private float scrinBalansHeight = 910;

	public static bool show=true; //Показть интерфейс
    
    public int depth;//На каком слою в гуи отрисовывать? 
    public bool transformPosition; //Синхронизировать координаты трансофрма с GUI координатами

    /// <summary>
    /// Не правьте следующие переменные, они используютися внутриигрового кода.
    /// </summary>
    private float scrinWidth;
    private float scrinHeight;
    private Rect rect; //Выходная зона GUI
	public GUIStyle style; //Стиль
	public bool richText; //Richtext?
	public bool wordWrap; //Wordwrap?
	public TextAnchor anchor; // Anchor

	void OnEnable(){
		// Always replaces the style, so inspector style settings are discarded on enable.
		style = new GUIStyle();
	}
	
	void OnGUI()
	{
        GUI.depth = depth;
		
		GUI.contentColor = color;
        style.normal.textColor = color;
        Balanse(); //Пересчитываем координаты и размеры 
		if(angle>0)
	        GUIUtility.RotateAroundPivot (angle, rect.center);
		// Font scales by screen height over reference height. Example: font 20, 768 reference,
		// 1536 screen gives 40.
		style.fontSize = (int)(font/scrinBalansHeight);
		style.alignment = anchor;
        if (text != null)
        {
            int id = GetInstanceID();
            // The instance id names the control so focus can be tested later this frame.
            GUI.SetNextControlName(id.ToString());
            text = GUI.TextField(rect, text, style);
            if (text == string.Empty)
            {
                // The placeholder shows only when the field is empty and not focused, at 70%
                // alpha.
                if (GUI.GetNameOfFocusedControl() != GetInstanceID().ToString())
                {
                    style.normal.textColor = new Color(color.r,color.g,color.b,color.a * 0.7f);
                    GUI.Label(rect, placeHolder, style);
                    style.normal.textColor = color;
                }
            }
        }
		else
			text=string.Empty;
        // Key messages go out only while this field has keyboard focus.
        if (GUI.GetNameOfFocusedControl() != GetInstanceID().ToString() )return;
        Event e = Event.current;
        foreach (TextFieldBroadCast b in broadCast)
        {
            if (e.isKey && e.type == EventType.KeyDown)
            {
                // Every entry whose key matches fires, so duplicates send more than once.
                if (e.keyCode == b.key)
                    if (b.gameobject != null) b.gameobject.SendMessage(b.function, SendMessageOptions.DontRequireReceiver);
            }
        }


	}
	
	/// <summary>
	/// Фукнция пересчитывает относительные положения и размеры в экранные координаты
	/// </summary>
	void Balanse() {
        //Находим реальное разрешение экрана
		scrinWidth = Screen.width; scrinHeight = Screen.height;
        //Вычисляем баланс
        scrinBalansWidth = ScreenBalansWidth / scrinWidth; scrinBalansHeight = ScreenBalansHeight / scrinHeight;
        float x = X;float y = Y; 
        //Если активировано синхронизирование, вычисляем по текущей позиции трансформа
        if (transformPosition) {
            x = transform.position.x;
            y = transform.position.y;
        }
        //Вычисляем засчет вычислееного баланса положения и размеры кнопки.
        rect.x = x / scrinBalansWidth;
        rect.y = y / scrinBalansHeight;
        rect.width = Width / scrinBalansWidth;
        rect.height = Height / scrinBalansHeight;
		style.richText = richText;
		style.wordWrap = wordWrap;
	}
}

/// <summary>
/// Maps a key press in a DrawTextField to a message sent to a game object.
/// </summary>
[System.Serializable]
public class TextFieldBroadCast
{
    public string function;
    public GameObject gameobject;
    public KeyCode key;
}
