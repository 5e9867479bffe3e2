using UnityEngine;
/// <summary>
/// Text label positioned and sized like the other controls, optionally rotated.
/// </summary>
[ExecuteInEditMode]
public class DrawText : MonoBehaviour
{
    public string text = string.Empty; //Текст
	public float font=1;//Размер шрифта
    public float X = 50; //Координаты
    public float Y = 50;
    public float Width = 20; //Размеры
    public float Height = 20;
    public float ScreenBalansWidth = 1024;//Разрешение экрана для которого полностью авторизованы координаты
    public float ScreenBalansHeight = 768;
	public float angle; //Угол наклона текста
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
		// Keeps an inspector-assigned style, creating one only when none is set.
		if (style == null)
			style = new GUIStyle();
	}
	
	void OnGUI()
	{
        GUI.depth = depth;
		
		GUI.contentColor = color;
        Balanse(); //Пересчитываем координаты и размеры 
        style.normal.textColor = color;
		// Only positive angles rotate; negative values are ignored.
		if(angle>0)
	        GUIUtility.RotateAroundPivot (angle, rect.center);
		// Font grows with the scaled rect's diagonal over the reference diagonal. Example: rect
		// doubled on both axes doubles font.
		style.fontSize = (int)(font*((new Vector2(rect.width, rect.height).magnitude) /  new Vector2(Width, Height).magnitude));
		style.alignment = anchor;
		// A null text draws nothing.
		if(text!=null)
			GUI.Box (rect,text , style);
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
