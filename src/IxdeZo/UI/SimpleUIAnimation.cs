/*
 * A frame-counted sprite flipbook on a UISprite. While running, Update advances a tick every frame
 * and, every _frameInterval ticks, shows the next sprite name, wrapping back to the first.
 * StartAnimation resets the counters. StopAnimation freezes the animation and restores the first
 * sprite. Start must have run so that _sprite is set.
 */
using UnityEngine;

namespace IxdeZo.UI
{
    public class SimpleUIAnimation : MonoBehaviour
    {
        //图片列表
        [SerializeField] private string[] _spriteNames;
        
        [SerializeField] private int _frameInterval;
        private long _tick;

        //是否开始动画
        private bool _isRunning = false;
        private UISprite _sprite;

        //表示播放到第几张动画图片
        private int _index;
        // Use this for initialization
        void Start()
        {
            _sprite = GetComponent<UISprite>();   
        }
    
        // Update is called once per frame
        void Update()
        {
            if (_isRunning)
            {
                _tick++;
                // With interval 3, ticks 3, 6 and 9 advance the frame, so the first change shows
                // sprite 0 at tick 3. An interval of 0 throws DivideByZeroException here.
                if (_tick % _frameInterval == 0)
                {
                    _sprite.spriteName = _spriteNames[_index];
                    ++_index;
                    if (_index == _spriteNames.Length)
                    {
                        _index = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 开始动画
        /// </summary>
        public void StartAnimation()
        {
            _isRunning = true;
            _tick = 0;
            _index = 0;
        }

        /// <summary>
        /// 终止动画，将UISprite恢复成初始状态
        /// </summary>
        public void StopAnimation()
        {
            _isRunning = false;
            // Needs at least one sprite name; an empty array throws IndexOutOfRangeException.
            _sprite.spriteName = _spriteNames[0];
        }

        /// <summary>
        /// 设置帧间隔
        /// </summary>
        /// <param name="interval">Interval.</param>
        public void SetInterval(int interval)
        {
            _frameInterval = interval;
        }

    }
}
