using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dropdown: clicking the box toggles the list, items are drawn stacked below it, one box height
/// each.
/// </summary>
[ExecuteInEditMode]
public class DrawSelector : MonoBehaviour
{
    public Texture2D texture; //Текстура
    public float X = 50; //Координаты
    public float Y = 50;
    public float Width = 20; //Размеры
    public float Height = 20;
    public float ScreenBalansWidth = 1024;//Разрешение экрана для которого полностью авторизованы координаты
    public float ScreenBalansHeight = 768;
    public int textFont = 10;
    public Color color=new Vector4(1,1,1,1); //Цвет. Данное свойство будет дополнением к цвету текстуры.
	public Color itemsColor=new Vector4(1,1,1,0.9f); //Цвет. Данное свойство будет дополнением к цвету текстуры.
    private float scrinBalansWidth = 1024;
    /// <summary>
    /// Overwritten by Balanse before use, so the initial value has no effect.
    /// </summary>
    private float scrinBalansHeight = 910;

	public static bool show=true; //Показть интерфейс
    
    public int depth;//На каком слою в гуи отрисовывать? 
    public bool transformPosition; //Синхронизировать координаты трансофрма с GUI координатами
    public bool fromCenter; //Вычислять координаты из центра зоны кнопки?

    [System.Serializable]
    public class Animations 
    {
        public bool useAnimations;
        public Color onMouse= new Vector4(1, 1, 1, 0.7f);
        public Color onMouseDown= new Vector4(0.8f, 0.8f, 0.8f, 1f);
    }


	/// <summary>
	/// Must hold at least one entry for the label to draw; selected indexes into it.
	/// </summary>
	public List<string> variants; //Значения элементов
    [HideInInspector]
    public Color defaultColor;
    public Animations animation;
    public enum SelectorBroadCastTypes 
    {
        mouseUp,
        mouseDown,
        selectItem
    }
    [System.Serializable]
    public class SelectorBroadCast 
    {
        public string function;
        public GameObject gameobject;
        public SelectorBroadCastTypes type;
    }
    public List<SelectorBroadCast> broadCast;
	public GUIStyle textStyle; 


    /// <summary>
    /// Не правьте следующие переменные, они используютися внутриигрового кода.
    /// </summary>
    private float scrinWidth;
    private float scrinHeight;
    public Rect rect; //Выходная зона GUI
    private bool pressedHere; //Нажата ли кнопка?
    private Vector3 mousePos_; //Положение курсора
    private bool showVariants; //Показывать ли элеменнты?
    [HideInInspector]
	public int selected; //Выбранный элемент

    void Start() {
        Balanse();
        defaultColor = color;
    }


    void Update() {
        mousePos_ = Input.mousePosition;
        if (Application.isPlaying)
        {

            // Input is processed only when something listens, animates, or there are items to
            // choose.
            if (broadCast.Count > 0 || animation.useAnimations||variants.Count>0)
            {
                Vector2 mpos = new Vector2(mousePos_.x, Screen.height - mousePos_.y);
                //Если нажимаем кнопку то активируем вещание события mouseDown
                if (rect.Contains(mpos) && Input.GetMouseButtonDown(0))
                {
                    Send(SelectorBroadCastTypes.mouseDown);
                    // Each press inside the box flips the list open or closed.
                    showVariants = !showVariants;
                    pressedHere = true;
                }
                //Если отпустили кнопку то активируем вещание события mouseUp (Если нажимали ее ранее)
                if (Input.GetMouseButtonUp(0))
                {
                    // mouseUp is sent only when press and release both happened inside the box.
                    if(pressedHere && rect.Contains(mpos)) 
                    {
                        Send(SelectorBroadCastTypes.mouseUp);
                    }
                    pressedHere = false;
                    if (showVariants)
                    {
                        // Item i occupies the slot i+1 box heights below the top; the same offsets
                        // are used in OnGUI so clicks hit what is drawn.
                        for (int i = 0; i < variants.Count; i++)
                        {
                            Rect selectRect = new Rect(rect.x, rect.y + rect.height * (i+1), rect.width, rect.height);
                            if (selectRect.Contains(mpos))
                            {
                                // selected is updated before listeners receive this selector, so
                                // they read the new index.
                                selected = i;
                                Send(SelectorBroadCastTypes.selectItem);
                                showVariants = false;
                            }
                        }
                    }
                    
                }
                //Если требуется анимация нажатия то раскрашиваем текстуру относительно курсора
                if (showVariants){
	                // Hover and press colors are applied only while the list is open; closed, the box
	                // takes its default color again.
	                if (rect.Contains(mpos))
	                {
	                    if (!pressedHere)
	                    { if (animation!=null && animation.useAnimations)color = animation.onMouse; }
	                    else
	                    if (animation!=null && animation.useAnimations)color = animation.onMouseDown;
	                }
	                else
	                    if (animation!=null && animation.useAnimations)color = defaultColor;
				}
				else
					if (animation!=null && animation.useAnimations)color = defaultColor;
            }
        }
    }



    void OnGUI()
    {
        GUI.depth = depth;
        Balanse(); //Пересчитываем координаты и размеры 
		// Font scales with screen height. Example: textFont 10, reference height 768, screen 1536
		// gives size 20.
		textStyle.fontSize = (int)(textFont/(ScreenBalansHeight/Screen.height));
        //Отрисовываем текстуру
        if (texture != null)
        {
            GUI.color = color;
	        GUI.DrawTexture(rect, texture); //Отрисовка текстуры
	        GUI.color = Color.white;

            // With an empty list nothing is labelled, so selected is never indexed.
            if (variants.Count > 0)
					GUI.Label(rect, variants[selected],textStyle);

            if (showVariants)
            {
                for (int i = 0; i < variants.Count; i++)
                {
					// The selected item keeps the main color; others use itemsColor.
					if(i!=selected)
	               		 GUI.color = itemsColor;
					else
						GUI.color = color;
                    GUI.DrawTexture(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), texture); //Отрисовка текстуры
                    GUI.color = Color.white;
                    GUI.Label(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), variants[i],textStyle);
                }
            }
        }

    }

    /// <summary>
    /// Вешаем событие на триггер
    /// </summary>
    void Send(SelectorBroadCastTypes type) 
    {
        // Each entry must have a gameobject; DontRequireReceiver only covers a missing method, not
        // a null object.
        foreach (SelectorBroadCast b in broadCast) 
        {
            if (b.type == type)
                b.gameobject.SendMessage(b.function, this, SendMessageOptions.DontRequireReceiver);
        }
    }


    void SetBroadcast(SelectorBroadCast b) 
    {
        broadCast.Add(b);
    } 





    /// <summary>
    /// Фукнция переводит экранный координаты в координаты вселенной юнити c пивотом в левом нижнем углу экрана
    /// </summary>
    public Vector2 toWorld(Vector2 p) {
        Vector2 cord = new Vector2();
        float x = p.x;
        float y = p.y;
        // Divides by the ratio from the last recalculation, turning reference units into screen
        // pixels.
        cord.x = x / scrinBalansWidth;
        cord.y = y / scrinBalansHeight;
        return cord;
    }

    /// <summary>
    /// Фукнция переводит экранный координаты в координаты вселенной юнити c пивотом в левом нижнем углу экрана
    /// </summary>
    public Vector2 toWorld(float x, float y) {
        Vector2 cord = new Vector2();
      
        cord.x = x / scrinBalansWidth;
        cord.y = y / scrinBalansHeight;
        return cord;
    }

    /// <summary>
    /// Установка значения из мира положения центра спрайта по оси Х
    /// </summary>
    public void SetX(float world) {
        // Multiplying by the ratio turns screen pixels back into reference units for X.
        X = worToLoc(world,0).x;
    }

    /// <summary>
    /// Установка значения из мира положения центра спрайта по оси У
    /// </summary>
    public void SetY(float world) {
        Y = worToLoc(0,world).y;
    }

    /// <summary>
    /// Фукнция переводит координаты вселенной юнити c пивотом в левом нижнем углу экрана
    /// в экранный
    /// </summary>
    public Vector2 worToLoc(Vector2 xy) {
        //Находим реальное разрешение экрана
        scrinWidth = Screen.width; scrinHeight = Screen.height;
        //Вычисляем баланс
        scrinBalansWidth = ScreenBalansWidth / scrinWidth; scrinBalansHeight = ScreenBalansHeight / scrinHeight;
        Vector2 cord = new Vector2();
        cord.x = xy.x * scrinBalansWidth;
        cord.y = xy.y * scrinBalansHeight;
        return cord;
    }

    /// <summary>
    /// Фукнция переводит координаты вселенной юнити c пивотом в левом нижнем углу экрана
    /// в экранный
    /// </summary>
    public Vector2 worToLoc(float x, float y) {
        //Находим реальное разрешение экрана
        scrinWidth = Screen.width; scrinHeight = Screen.height;
        //Вычисляем баланс
        scrinBalansWidth = ScreenBalansWidth / scrinWidth; scrinBalansHeight = ScreenBalansHeight / scrinHeight;
        Vector2 cord = new Vector2();
        cord.x = x * scrinBalansWidth;
        cord.y = y * scrinBalansHeight;
        return cord;
    }

    /// <summary>
    /// Фукнция пересчитывает относительные положения и размеры в экранные координаты по Rect
    /// </summary>
    public Rect balanse(Rect r) {
        Rect _rect = new Rect();
        scrinWidth = Screen.width; scrinHeight = Screen.height;
        //Вычисляем баланс
        scrinBalansWidth = ScreenBalansWidth / scrinWidth; scrinBalansHeight = ScreenBalansHeight / scrinHeight;
        _rect.x = r.x / scrinBalansWidth;
      _rect.y = r.y / scrinBalansHeight;
        _rect.width = r.width / scrinBalansWidth;
      _rect.height = r.height / scrinBalansHeight;
        // With fromCenter the given point is the rect center, so half the size is subtracted.
        if (fromCenter) {
            _rect.x = r.x / scrinBalansWidth - _rect.width/2;
            _rect.y = r.y / scrinBalansHeight - _rect.height/2;
        }
        return _rect;

    }

    /// <summary>
    /// Фукнция пересчитывает относительные положения и размеры в экранные координаты
    /// </summary>
    void Balanse() {
        //Находим реальное разрешение экрана
        scrinWidth = Screen.width; scrinHeight = Screen.height;
        //Вычисляем баланс
        scrinBalansWidth = ScreenBalansWidth / scrinWidth; scrinBalansHeight = ScreenBalansHeight / scrinHeight;
        float x = X; float y = Y;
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
        // Same centering rule as balanse(Rect), applied to this control's own rect.
        if (fromCenter) {
            rect.x = x / scrinBalansWidth - rect.width/2;
            rect.y = y / scrinBalansHeight - rect.height/2;
        }
    }
}
