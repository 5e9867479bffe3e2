using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clickable image sending mouseDown, mouseUp and hover messages to configured objects.
/// </summary>
[ExecuteInEditMode]
public class DrawTexture : MonoBehaviour
{
    public Texture2D texture; //Текстура
    public float X = 50; //Координаты
    public float Y = 50;
    public float Width = 20; //Размеры
    public float Height = 20;
    public float ScreenBalansWidth = 1024;//Разрешение экрана для которого полностью авторизованы координаты
    public float ScreenBalansHeight = 768;
	public float angle; //Угол наклона текстуры
	public Color color=new Vector4(1,1,1,1); //Цвет. Данное свойство будет дополнением к цвету текстуры.
    private float scrinBalansWidth = 1024;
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

    [HideInInspector]
    public Color defaultColor;
    public Animations animation;
    public enum TextureBroadCastTypes 
    {
        mouseUp,
        mouseDown,
        mouseMove
    }
    [System.Serializable]
    public class TextureBroadCast 
    {
        public string function;
        public GameObject gameobject;
        public TextureBroadCastTypes type;
    }
    public List<TextureBroadCast> broadCast;


    /// <summary>
    /// Не правьте следующие переменные, они используютися внутриигрового кода.
    /// </summary>
    private float scrinWidth;
    private float scrinHeight;
    public Rect rect; //Выходная зона GUI
    private bool pressedHere; //Нажата ли кнопка?
    private Vector3 mousePos_; //Положение курсора
    private float taptime; //Время нажатия

    void Start() {
        Balanse();
        defaultColor = color;
    }


    void Update() {
        mousePos_ = Input.mousePosition;
        if (Application.isPlaying)
        {

            if (broadCast.Count > 0 || animation.useAnimations)
            {
                Vector2 mpos = new Vector2(mousePos_.x, Screen.height - mousePos_.y);
                //Если нажимаем кнопку то активируем вещание события mouseDown
                if (rect.Contains(mpos) && Input.GetMouseButtonDown(0))
                {
                    Send(TextureBroadCastTypes.mouseDown);
                    pressedHere = true;
                    // Press time feeds the tap window used on release.
                    taptime = Time.time;
                }
                //Если отпустили в зоне кнопки кнопку то активируем вещание события mouseUp
                if (Input.GetMouseButtonUp(0))
                {
                    if (pressedHere && rect.Contains(mpos) && Time.time-taptime<0.2f) 
                    {
                        Send(TextureBroadCastTypes.mouseUp);
                    }
                    pressedHere = false;
                }
                //Если курсор на кнопке то Активируем вещание события mouseMove
                if (rect.Contains(mpos))
                {
                    if (!pressedHere)
                    {
                        // Sent every frame the cursor hovers without pressing, not once on entry.
                        Send(TextureBroadCastTypes.mouseMove);
                        //Если требуется анимация нажатия то раскрашиваем текстуру относительно курсора
                        if (animation != null && animation.useAnimations) { color = animation.onMouse; }
                    }
                    else
                        if (animation != null && animation.useAnimations) color = animation.onMouseDown;
                }
                else
                    if (animation != null && animation.useAnimations) color = defaultColor;
            }
        }
    }



    void OnGUI()
    {
        GUI.depth = depth;
        GUI.color = color;
        Balanse(); //Пересчитываем координаты и размеры 
		// Unlike DrawText, negative angles rotate too.
		if(angle!=0)
        	GUIUtility.RotateAroundPivot (angle, rect.center);

        //Отрисовываем текстуру
        if (texture != null)
	        GUI.DrawTexture(rect, texture); //Отрисовка текстуры
    }

    /// <summary>
    /// Вешаем событие на триггер
    /// </summary>
    void Send(TextureBroadCastTypes type) 
    {
        // Listeners receive this component; entries need a non-null gameobject.
        foreach (TextureBroadCast b in broadCast) 
        {
            if (b.type == type)
                b.gameobject.SendMessage(b.function, this, SendMessageOptions.DontRequireReceiver);
        }
    }


    void SetBroadcast(TextureBroadCast b) 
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
        // Converts a screen x back to reference units and stores it as X.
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
        // fromCenter treats the given point as the rect center.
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
        // Centering uses the already scaled size so the offset is in screen pixels.
        if (fromCenter) {
            rect.x = x / scrinBalansWidth - rect.width/2;
            rect.y = y / scrinBalansHeight - rect.height/2;
        }
    }
}
