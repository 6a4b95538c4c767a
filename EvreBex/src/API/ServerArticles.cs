using EvreBex.API;
using EvreBex.Forwarding;
using UnityEngine;

namespace EvreBex.API
{
    public static class ServerArticles
    {
        /// <summary>
        /// Flag values can be combined with |, for example TOP | LEFT.
        /// </summary>
        public enum Anchor
        {
            NONE = 0,
            CENTER = (1 << 0), // vertical/horizontal from screen center
            VCENTER = (1 << 1), // only vertical from screen center
            LEFT = (1 << 2), // left side of the screen
            RIGHT = (1 << 3), // right side of the screen
            TOP = (1 << 4), // top side of the screen
            BOTTOM = (1 << 5) // bottom side of the screen
        };
        
        public delegate void ServerArticlesInitCallBack(int channel, int newQty);

        /// <summary>
        /// Overwritten by every Init that passes the guard. Passing null leaves InitCallBack with
        /// nothing to forward.
        /// </summary>
        private static ServerArticlesInitCallBack on_init = null;

        // The channel of the last Init that passed the guard; the calls below act on it.
        private static int channel = 0;

        [AOT.MonoPInvokeCallback(typeof(ServerArticlesInitCallBack))]
        private static void InitCallBack(int chanel, int newQty)
        {
            Debug.Log("Serverr ticles Callback");
            if (on_init != null)
                on_init(chanel, newQty);
        }

        //Инициализация сервисв новостей. Вызывать до ShowButton.
        //В редакторе происходит заглушка (нет вызова forwarding).
        public static void Init(int chanel = 0, ServerArticlesInitCallBack init_callback = null)
        {
            // The guard returns before the callback is stored, so in the editor or before Core
            // initialization any earlier callback stays in place.
            if (Application.isEditor || !Core.Initialized() )
                return;
                
            on_init = init_callback;
            channel = chanel;
            Articles.ServerArticlesInit(chanel, InitCallBack);
        }

        //показывает кнопку на сцене. Кнопка представляет собой маленькое изображение в
        //квадратной рамочке, с цифрой внутри. Положение кнопки задается координатами и
        //параметром anchor. Если все нули, то позиция - верхний левый угол экрана. Если
        //есть флаг CENTER, то x и y - "относительные" координаты. На iOS
        //считаются от левого нижнего угла, а на андроиде - от левого верхнего угла. То есть
        //объединение x=0 y=0 и CENTER|VCENTER означает 100% ширина и 100% высота, и
        //кнопка будет стоять слева посреди экрана. Можно комбинировать флаги: например, если
        //указать TOP | LEFT, то кнопка будет размещена относительно левой верхней точки
        //(не зависимо от x,y). Это свойство для кнопки используется по умолчанию.
        //При вызове этого метода кнопка показывается автоматически. Управлять ее видимостью
        //можно функциями ниже.
        public static void ShowButton(int x, int y, Anchor anchor)
        {
			if (!Core.Initialized() )
				return;

			Articles.ServerArticlesShowButton(channel,  x, y, (int)anchor);
        }

        //Спрятать кнопку
        public static void HideButton()
        {
            if (Application.isEditor || !Core.Initialized() )
                return;
                
            Articles.ServerArticlesHideButton(channel);
        }

        //Получить количество новостей
        public static int GetQuantity(bool total)
        {
            return Articles.ServerArticlesGetQuantity(channel, total);
        }
        
        //Показать статьи
        public static void Show()
        {
            Articles.ServerArticleShow(channel);
        }

        //Скрыть статью
        public static void Hide()
        {
            Articles.ServerArticleHide(channel);
        }

        //Показаны ли статьи
        public static bool IsShown()
        {
            return Articles.IsArticlesShown(channel);
        }
        
        //Проверка есть ли новости для показа
        public static bool IsSupported()
        {
	        return Articles.ServerArticlesIsSupported(channel);	
        }
    }
}
