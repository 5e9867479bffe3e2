using UnityEngine;

/// <summary>
/// Immediate-mode slider: OnGUI draws from rect, Update reads the mouse against the rect computed
/// by the last OnGUI pass, so input lags layout by one frame.
/// </summary>
[ExecuteInEditMode]
public class DrawHorizontalSlider : MonoBehaviour
{
    public Texture2D white; //Текстура
    public float value;//значение

	public float maxValue = 10;//максимальное значение
    public float minValue; //минимальное значение
    public float X = 50; //Координаты
    public float Y = 50;
    public float Width = 20; //Размеры
    public float Height = 20;
    public float thumbSize = 20;
    public float lineHeight = 20;
    /// <summary>
    /// Reference resolution; X, Y, Width and Height are authored for it and scaled by Screen size /
    /// this value. Example: X=512 at 1024 wide becomes 960 on a 1920 wide screen.
    /// </summary>
    public float ScreenBalansWidth = 1024;//Разрешение экрана для которого полностью авторизованы координаты
    public float ScreenBalansHeight = 768;

    public Color colorLine = new Vector4(1,1,1,1); //Цвет. Данное свойство будет дополнением к цвету текстуры.
	public Color colorThumb = new Vector4(1,1,1,1); //Цвет. Данное свойство будет дополнением к цвету текстуры.

	public DrawText drawValue;

    private float scrinBalansWidth = 1024;
    private float scrinBalansHeight = 768;
	
	public static bool show=true; //Показть интерфейс
    
    public int depth;//На каком слою в гуи отрисовывать? 
    public bool transformPosition; //Синхронизировать координаты трансофрма с GUI координатами

    /// <summary>
    /// Не правьте следующие переменные, они используютися внутриигрового кода.
    /// </summary>
    private float scrinWidth;
    private float scrinHeight;
	private float thumbsize; //Растояние картинки ползунка
    private float lineheight; //Толщина линии картинки ползунка
    private Rect rect; //Выходная зона GUI
    private bool pressedHere; //Нажал на ползунок
    private bool pressedHerel; //Нажал на линию

    void OnGUI () {
        GUI.depth = depth;
       
        Balanse(); //Пересчитываем координаты и размеры 
       
        GUI.color = colorLine; //Цвет линии
        // Fraction of the range times line width; if maxValue equals minValue the division gives
        // NaN or infinity, so keep them different.
        float valuePosition = Mathf.Clamp01((value - minValue) / (maxValue - minValue)) * rect.width; //Вычислеяем положение цилиндра картинки ползунка относительно линии

		//Отрисовываем линию
        GUI.DrawTexture(new Rect(rect.x, rect.y + rect.height / 2 - lineheight / 2, rect.width, lineheight), white);
		GUI.color = colorThumb; //Цвет ползунка
		//Отрисовываем ползунок
		GUI.DrawTexture (new  Rect (rect.x+valuePosition-thumbsize/2, rect.y, thumbsize, rect.height), white);
    }


	void Update()
	{
		// Same thumb position as OnGUI; both must match so the grab zone sits under the drawn
		// thumb.
		float valuePosition = Mathf.Clamp01( (value - minValue) / (maxValue - minValue))* rect.width; //Вычислеяем положение цилиндра картинки ползунка относительно линии
		Rect thumbRect = new Rect (rect.x+valuePosition-thumbsize/2, rect.y, thumbsize, rect.height); //Вычисляем зону захвата положения касания в зоне картинки ползунка
		// Input.mousePosition has its origin at the bottom left, GUI at the top left, so y is
		// flipped.
		Vector3 mousePos = new Vector3 (Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0); //Вычисляем положение курсора Гуи
		// A press on the thumb is ignored while a line drag is active, so only one of the two drag
		// flags is set at a time.
		if (!pressedHerel&&Input.GetMouseButtonDown(0) && thumbRect.Contains(mousePos)) //Если нажали на мышь и попали в зону захвата картинки ползунка. Не нажимали в зону линии. 
			pressedHere=true; //Нажали на ползунок
		//Если не нажимали в зону линии и отпустили мышь в зоне картинки ползунка(Основное условие)
	    if (!pressedHerel&&Input.GetMouseButtonUp(0) && pressedHere)
			pressedHere=false;
		//Если нажимали в зону линии и отпустили мышь
	    if (pressedHerel&&Input.GetMouseButtonUp(0))
			pressedHerel=false;
		// The variable is reused as the line rect; the drag below measures against the line, not
		// the thumb.
		thumbRect = new Rect(rect.x, rect.y + rect.height / 2 - lineheight / 2, rect.width, lineheight); //Вычисляем зону захвата положения касания в зоне линии
		if (!pressedHere&&Input.GetMouseButtonDown(0) && thumbRect.Contains(mousePos))//Если нажали на мышь и попали в зону захвата линии. 
	    {
			// Clicking the line jumps the value there at once. Example: min 0, max 10, click at
			// 25% of width gives 2.5.
			value = minValue + Mathf.Clamp(mousePos.x - thumbRect.x, 0, thumbRect.width) / thumbRect.width * (maxValue-minValue); //Сразу вычисляем положения ползунка
			pressedHerel=true; //Нажали в зону линии
	    }
		//Если нажимали только в зону картинки ползунка или сразу в зону линии
	    if (pressedHere || pressedHerel)   
	    {
			//Вычисляем положения ползунка
			value = minValue + Mathf.Clamp(mousePos.x - thumbRect.x, 0, thumbRect.width) / thumbRect.width * (maxValue-minValue);
	    }
			// The shown number is clamped and truncated toward zero, so 2.9 displays as 2.
			if(drawValue!=null)
				drawValue.text=((int)Mathf.Clamp (value, minValue,maxValue)).ToString();
	}



    /// <summary>
    /// Фукнция пересчитывает относительные положения и размеры в экранные координаты
    /// </summary>
    void Balanse() {
        //Находим реальное разрешение экрана
        scrinWidth = Screen.width; scrinHeight = Screen.height;
        //Вычисляем баланс
        scrinBalansWidth = ScreenBalansWidth / scrinWidth; scrinBalansHeight = ScreenBalansHeight / scrinHeight;
        // Base position in reference units; replaced by the transform position when
        // transformPosition is set.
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
		//Вычисляем размеры линии и ползунка
		thumbsize = thumbSize / scrinBalansWidth;
		// Line thickness scales with height, thumb width with width, so both follow non-uniform
		// screen aspect.
		lineheight = lineHeight / scrinBalansHeight;
    }
}
