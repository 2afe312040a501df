/*
 * An ImageView that draws a stored bitmap which the user can drag and pinch-zoom. A bounds box the
 * size of the picture, centred on the screen, is kept in mLeftTop and mRightBottom. When a finger
 * lifts, the picture snaps back so it covers that box. Zoom is limited so the picture never
 * becomes smaller than the box. storeBm must supply the bitmap and its size before touches and
 * drawing mean anything.
 */
using System;
using Android.Graphics;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Util;
using Android.Widget;
using Java.Lang;
using Android.Views.Animations;

namespace Velsavo.NewAndroidApp
{
	public class PhotoView : ImageView {
		/// <summary>
		/// Every touch event is passed to this detector first, and its listener updates
		/// _scaleFactor.
		/// </summary>
		private readonly ScaleGestureDetector _scaleDetector;

		private float _scaleFactor = 1.0f;
		private int _activePointerId = INVALID_POINTER_ID;
		private const int INVALID_POINTER_ID = -1;

		private float width; 
		private float height; 
		/// <summary>
		/// Corners of the bounds box in screen pixels. Both stay (0,0) until storeBm runs
		/// resetPoints.
		/// </summary>
		public Point mLeftTop;
		public Point mRightBottom;
		private float _lastTouchX;
		private float _lastTouchY;
		/// <summary>
		/// Canvas translation applied in OnDraw. After the first touch it already includes the
		/// mLeftTop offset.
		/// </summary>
		private float _posX;
		private float _posY;
		public int picwidth;
		public int picheight;

		public int HeightSizeOfScreen;
		public int WidthSizeOfScreen;

		public Bitmap bm;
		/// <summary>
		/// firsttime becomes true on the first Down, when mLeftTop is folded into the position.
		/// draw becomes true once the bitmap has been drawn at mLeftTop.
		/// </summary>
		private bool firsttime = false;
		private bool draw = false;

		/// <summary>
		/// All three constructors do the same setup: scale detector, screen size and empty box
		/// corners.
		/// </summary>
		public PhotoView(Context context, IAttributeSet attrs): base(context, attrs) 
		{
			_scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
			DisplayMetrics displayMetrics = Resources.DisplayMetrics;
			WidthSizeOfScreen = displayMetrics.WidthPixels;
			HeightSizeOfScreen = displayMetrics.HeightPixels;
			mLeftTop = new Point ();
			mRightBottom = new Point ();
		}

		public PhotoView(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle) 
		{
			_scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
			DisplayMetrics displayMetrics = Resources.DisplayMetrics;
			WidthSizeOfScreen = displayMetrics.WidthPixels;
			HeightSizeOfScreen = displayMetrics.HeightPixels;
			mLeftTop = new Point ();
			mRightBottom = new Point ();
		}

		public PhotoView(Context context) : base (context)
		{
			_scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
			DisplayMetrics displayMetrics = Resources.DisplayMetrics;
			WidthSizeOfScreen = displayMetrics.WidthPixels;
			HeightSizeOfScreen = displayMetrics.HeightPixels;
			mLeftTop = new Point ();
			mRightBottom = new Point ();
		}

		/// <summary>
		/// Centres a picture-sized box on the screen. For example, a 1080x1920 screen and an
		/// 800x600 picture give (140,660) and (940,1260).
		/// </summary>
		public void resetPoints()
		{
			mLeftTop.Set ((WidthSizeOfScreen/2)-((int)width/2), (HeightSizeOfScreen/2)-((int)height/2));
			mRightBottom.Set ((WidthSizeOfScreen/2)+((int)width/2), (HeightSizeOfScreen/2)+((int)height/2));
		}

		public void storeBm( Bitmap bm, float w, float h)
		{
			this.bm = bm;
			width = w;
			height = h;

			picwidth = (int)w;
			picheight = (int)h;

			// The box is set only while mLeftTop is still (0,0), so later calls keep the box from
			// the first bitmap.
			if(mLeftTop.Equals(0,0))
			{
				resetPoints ();
			}
		}

		/// <summary>
		/// Always returns true, so this view consumes every gesture it receives.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent ev) 
		{
			_scaleDetector.OnTouchEvent(ev);

			MotionEventActions action = ev.Action & MotionEventActions.Mask;

			int pointerIndex;

			switch (action) 
			{
			case MotionEventActions.Down:
				// When the picture's left or right edge lines up with the box, the parent may take
				// the gesture, for example a swipe to another page. Otherwise the parent is told
				// not to intercept.
				if (_posX == mLeftTop.X || mRightBottom.X == _posX + picwidth*_scaleFactor) {
					Parent.RequestDisallowInterceptTouchEvent (false); 
				}
				else {
					Parent.RequestDisallowInterceptTouchEvent (true);
				}

				// On the first touch the mLeftTop offset moves into the position, matching
				// OnDraw's switch from drawing at mLeftTop to drawing at (0,0).
				if(!firsttime)
				{
					_posX = _posX + mLeftTop.X;
					_posY = _posY + mLeftTop.Y;

					firsttime = true;
				}

				_lastTouchX = ev.GetX();
				_lastTouchY = ev.GetY();
				_activePointerId = ev.GetPointerId(0);
				break;
			case MotionEventActions.Move:
				// Follows the active pointer, and updates the last touch point even while scaling,
				// so panning resumes without a jump.
				pointerIndex = ev.FindPointerIndex(_activePointerId);
				float x = ev.GetX (pointerIndex);
				float y = ev.GetY (pointerIndex);

				// Only move if the ScaleGestureDetector isn't processing a gesture.
				if (!_scaleDetector.IsInProgress) {
					float dx = x - _lastTouchX;
					float dy = y - _lastTouchY;

					_posX += dx;
					_posY += dy;
					Invalidate();
				}

				_lastTouchX = x;
				_lastTouchY = y;

				break;
			case MotionEventActions.Up:
				// Only the first matching branch runs. Two-edge corner cases come before single
				// edges. For example, with mLeftTop (140,660) and position (200,700), both deltas
				// are negative (-60,-40), which puts the picture's corner back on the box corner.
				if (_posX > mLeftTop.X && _posY > mLeftTop.Y) {
					float deltax = mLeftTop.X - _posX;
					float deltay = mLeftTop.Y - _posY;
					_posX += deltax;
					_posY += deltay;
					Invalidate ();
				} else if (mRightBottom.X > _posX + picwidth*_scaleFactor && mRightBottom.Y > _posY + picheight*_scaleFactor) {
					float deltax = mRightBottom.X - (_posX + picwidth*_scaleFactor);
					float deltay = mRightBottom.Y - (_posY + picheight*_scaleFactor);
					_posX += deltax;
					_posY += deltay;
					Invalidate ();
				} else if (mRightBottom.X > _posX + picwidth*_scaleFactor && _posY > mLeftTop.Y) {
					float deltax = mRightBottom.X - (_posX + picwidth*_scaleFactor);
					float deltay = mLeftTop.Y - _posY;
					_posX += deltax;
					_posY += deltay;
					Invalidate ();
				} else if (mRightBottom.Y > _posY + picheight*_scaleFactor && _posX > mLeftTop.X) {
					float deltax = mLeftTop.X - _posX;
					float deltay = mRightBottom.Y - (_posY + picheight*_scaleFactor);
					_posY += deltay;
					_posX += deltax;
					Invalidate ();
				} else if (_posX > mLeftTop.X) {
					float deltax = mLeftTop.X - _posX;
					_posX += deltax;
					Invalidate ();
				} else if (_posY > mLeftTop.Y) {
					float deltay = mLeftTop.Y - _posY;
					_posY += deltay;
					Invalidate ();
				} else if (mRightBottom.X > _posX + picwidth*_scaleFactor) {
					float deltax = mRightBottom.X - (_posX + picwidth*_scaleFactor);
					_posX += deltax ;
					Invalidate ();
				} else if (mRightBottom.Y > _posY + picheight*_scaleFactor) {
					float deltay = mRightBottom.Y - (_posY + picheight*_scaleFactor);
					_posY += deltay;
					Invalidate ();
				}
				break;
			case MotionEventActions.Cancel:
				_activePointerId = INVALID_POINTER_ID;
				break;
			case MotionEventActions.PointerUp:
				// Extracts the index of the lifted pointer. If it was the active one, tracking
				// moves to the other of the first two pointers, and its point becomes the new
				// reference.
				var pointerIndex2 = ((int)ev.Action & ((int)MotionEventActions.PointerIndexMask)) >> (int)MotionEventActions.PointerIndexShift;
				var pointerId = ev.GetPointerId(pointerIndex2);
				
				if (pointerId == _activePointerId) 
				{
					var newPointerIndex = pointerIndex2 == 0 ? 1 : 0;
					_lastTouchX = ev.GetX(newPointerIndex);
					_lastTouchY = ev.GetY(newPointerIndex);
					_activePointerId = ev.GetPointerId(newPointerIndex);
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// Translation then scale means the bitmap is drawn in scaled picture coordinates, offset
		/// by _posX and _posY on screen.
		/// </summary>
		protected override void OnDraw (Canvas canvas )
		{
			base.OnDraw (canvas);

			canvas.Save();
			canvas.Translate(_posX, _posY);
			canvas.Scale(_scaleFactor, _scaleFactor);

			// Until the first touch the bitmap is placed at mLeftTop. After that it is drawn at (0,0),
			// and the mLeftTop offset already sits in _posX and _posY.
			if (draw && firsttime) {
				if (bm != null) {
					canvas.DrawBitmap (bm, 0, 0, null);
				}
			} else {
				if (bm != null) {
					canvas.DrawBitmap (bm, mLeftTop.X, mLeftTop.Y, null);
					draw = true;
				}
			}
			canvas.Restore ();
		}


		private class MyScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener 
		{
			private readonly PhotoView _view;
			
			public MyScaleListener(PhotoView view)
			{
				_view = view;
			}
			
			/// <summary>
			/// Multiplies the factor by the detector's step and clamps it to 0.1–5. It then raises
			/// the factor so the scaled picture is at least the box's height and width. With a
			/// 600-high box and picture, a factor of 0.8 gives 480 and is raised to 1.0.
			/// </summary>
			public override bool OnScale(ScaleGestureDetector detector)
			{
				_view._scaleFactor *= detector.ScaleFactor;
				
				if (_view._scaleFactor > 5.0f) 
				{
					_view._scaleFactor = 5.0f;
				}
				if (_view._scaleFactor < 0.1f) 
				{
					_view._scaleFactor = 0.1f;
				}

				// Don't let the object get too small or too large.

				if (_view.picheight * _view._scaleFactor < _view.mRightBottom.Y - _view.mLeftTop.Y) {
					_view._scaleFactor = (float)(_view.mRightBottom.Y - _view.mLeftTop.Y) / (float)_view.picheight;
				}
				if (_view.picwidth * _view._scaleFactor < _view.mRightBottom.X - _view.mLeftTop.X) {
					_view._scaleFactor = (float)(_view.mRightBottom.X - _view.mLeftTop.X) / (float)_view.picwidth;
				}
			
				_view.Invalidate();
				return true;
			}
		}
	}
}
