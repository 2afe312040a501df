/*
 * An image view that lets the user pan and pinch-zoom a picture behind a fixed crop frame, and
 * then cuts out the framed region. The frame is held in mLeftTop and mRightBottom. It is a band as
 * wide as the view, centred on the view's middle, and its height is two thirds of the screen
 * width. On the first draw, OnDraw decodes the image named by Tag and scales it so it covers the
 * frame. After that it redraws bm through the pan offset _posX/_posY and the zoom _scaleFactor.
 * OnTouchEvent and the nested scale listener change those values, and justify pulls the picture
 * back so it still covers the frame. getCroppedImage maps the frame back into bm pixels, so it
 * needs OnDraw to have set bm first.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Auth = Xamarin.Auth;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Velsavo.NewAndroidApp
{
		public class GestureRecognizerViewforCover : ImageView
		{
				/// <summary>
				/// Marks that no pointer is tracked; a Cancel event sets it.
				/// </summary>
				private static readonly int InvalidPointerId = -1;
				private readonly ScaleGestureDetector _scaleDetector;
				private int _activePointerId = InvalidPointerId;
				private Bitmap bm;
				private float _lastTouchX;
				private float _lastTouchY;
				private float _posX;
				private float _posY;
				/// <summary>
				/// Zoom applied after the pan offset. OnScale keeps it between 0.1 and 5, then
				/// raises it so the scaled picture is never smaller than the frame.
				/// </summary>
				private float _scaleFactor = 1.0f;
				/// <summary>
				/// One third of the screen width in pixels; the crop frame is twice this tall.
				/// </summary>
				private int mInitialWidthSize;
				public Point mLeftTop;
				public Point mRightBottom;
				public DisplayMetrics mMetrics;
				private int buttonHeight;
				/// <summary>
				/// Set once the draw offset has been added into _posX/_posY, so the Down handler
				/// adds it only once.
				/// </summary>
				private bool firsttime = false;
				/// <summary>
				/// False until OnDraw has decoded Tag into bm; after that OnDraw only redraws bm.
				/// </summary>
				private bool draw = false;
				/// <summary>
				/// picwidth and picheight give the size of bm after cover scaling, before zoom.
				/// justify and OnScale multiply them by _scaleFactor to get the picture's on-screen
				/// extent.
				/// </summary>
				public int  picwidth ;
				public int  picheight;

				public GestureRecognizerViewforCover (Context context, IAttributeSet attrs) : base (context, attrs)
				{
						_scaleDetector = new ScaleGestureDetector (context, new MyScaleListener (this));
						mMetrics = Resources.DisplayMetrics;
						mInitialWidthSize = mMetrics.WidthPixels / 3;
						mLeftTop = new Point ();
						mRightBottom = new Point ();
				}

				public GestureRecognizerViewforCover(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
				{
						_scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
						mMetrics = Resources.DisplayMetrics;
						mInitialWidthSize = mMetrics.WidthPixels/3;
						mLeftTop = new Point();
						mRightBottom = new Point();
				}

				public GestureRecognizerViewforCover(Context context) : base(context, null, 0)
				{
						_scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
						mMetrics = Resources.DisplayMetrics;
						mInitialWidthSize = mMetrics.WidthPixels/3;
						mLeftTop = new Point();
						mRightBottom = new Point();
				}

				public void buttonLength (int height)
				{
						buttonHeight = height;
				}

				protected override void OnDraw (Canvas canvas)
				{
						base.OnDraw (canvas);

						// The constructors leave the frame corners at (0,0), so the first draw,
						// when Width and Height are known, lays out the frame.
						if (mLeftTop.Equals (0, 0)) {
								resetPoints ();
						}

						// Translating and then scaling places bitmap point p at _posX +
						// p*_scaleFactor on screen; getCroppedImage inverts this mapping.
						canvas.Save ();
						canvas.Translate (_posX, _posY);
						canvas.Scale (_scaleFactor, _scaleFactor);

						// After the first decode, bm is painted at the canvas origin, so only the
						// pan offset and zoom place it.
						if (draw) {
								if (bm.Width > bm.Height) {
										canvas.DrawBitmap (bm, 0, 0, null);
								} else {
										canvas.DrawBitmap (bm, (0), 0, null);
								}
						}

						// This runs once. Tag is cast to a string and passed to ScallingUtilities
						// to decode and rotate the source.
						if (Tag != null && draw == false) {
							    
								Bitmap bitmap = ScallingUtilities.DecodeResouce((String)Tag,1080,
                    720,ScallingUtilities.ScalingLogic.CROP);
								bitmap = ScallingUtilities.RotateBitmap (bitmap, (string)Tag);
								if(bitmap.Width > bitmap.Height){
									// The frame height divided by the bitmap height is computed in
									// floating point before the multiply. For a 1080x720
									// bitmap and a 720 frame this gives 1*1080 = 1080.
									picwidth = (int)((mRightBottom.Y - mLeftTop.Y)/(float)bitmap.Height * bitmap.Width);
									picheight = (mRightBottom.Y - mLeftTop.Y);
									// If matching the frame height leaves the picture too narrow,
									// it is widened to the frame width and its height scaled by
									// the same ratio. Example: frame 1080x720 and bitmap 1000x800
									// give picwidth 900 < 1080, so picheight = 1080/900*720 = 864
									// and picwidth = 1080.
									if(picwidth < (mRightBottom.X - mLeftTop.X)){
										picheight = (int)(((mRightBottom.X - mLeftTop.X)/(float)picwidth) * picheight);
										picwidth = (mRightBottom.X - mLeftTop.X);
									}
									bm = ScallingUtilities.CreateScaledBitmap (bitmap, picwidth, picheight, ScallingUtilities.ScalingLogic.CROP);
									canvas.DrawBitmap (bm, (Width / 2) - (bitmap.Width / 2), mLeftTop.Y, null);
								}else{
									// For portrait or square sources, the frame width is matched
									// first; the frame height is matched next only if the picture
									// falls short. Example: frame 1080x720 and bitmap 600x1200
									// give picheight 2160, which needs no change.
									picwidth = (mRightBottom.X - mLeftTop.X);
									picheight = (int)((mRightBottom.X - mLeftTop.X)/(float)bitmap.Width * bitmap.Height);
									if(picheight < (mRightBottom.Y - mLeftTop.Y)){
										picwidth = (int)(((mRightBottom.Y - mLeftTop.Y)/(float)picheight) * picwidth);
										picheight = (mRightBottom.Y - mLeftTop.Y);
									}
									bm = ScallingUtilities.CreateScaledBitmap (bitmap, picwidth, picheight, ScallingUtilities.ScalingLogic.CROP);
									canvas.DrawBitmap (bm, mLeftTop.X, (Height / 2) - (bm.Height / 2), null);
								}
								// The decoded source is released here; bm keeps the scaled copy.
								bitmap.Recycle ();
								draw = true; 
								justify (); 
								// Once justify has placed bm against the frame through _posX/_posY,
								// the first touch must not add the draw offset again.
								if (_posX != 0 || _posY != 0)
										firsttime = true;
						}

						canvas.Restore ();
				}

				/// <summary>
				/// Example: screen width 1080 and view height 1920 give mInitialWidthSize 360, so
				/// the frame runs from (0,600) to (1080,1320).
				/// </summary>
				public void resetPoints ()
				{
						mLeftTop.Set (0, Height / 2 - mInitialWidthSize);
						mRightBottom.Set (Width, (mLeftTop.Y + (2 * mInitialWidthSize)));
				}

				/// <summary>
				/// Applies the inverse of the canvas transform, bitmap = (screen - pos) / scale, to
				/// the frame corners. Example: frame (0,600)-(1080,1320) with pos (-100,500) and
				/// scale 2 gives a 540x360 region at (50,50). The result also replaces bm.
				/// </summary>
				public Bitmap getCroppedImage ()
				{
						// If no pan or justify has moved the picture yet, a landscape picture
						// still carries its vertical centring offset, so that offset is applied
						// first.
						if (_posX == 0 && _posY == 0) {
								if (bm.Width > bm.Height) {
										_posX += 0;
										_posY += (Height / 2) - (bm.Height / 2);
								}

						}
						int leftx = (int)((mLeftTop.X - _posX) / _scaleFactor);
						int topy = (int)((mLeftTop.Y - _posY) / _scaleFactor);
						int mywidth = (int)((mRightBottom.X - mLeftTop.X)/_scaleFactor);
						int myheight = (int)((mRightBottom.Y - mLeftTop.Y)/_scaleFactor);
						bm = Bitmap.CreateBitmap (bm, leftx, topy, mywidth, myheight);
						return bm;
				}

				public override bool OnTouchEvent (MotionEvent ev)
				{
						// Let the ScaleGestureDetector inspect all events.
						_scaleDetector.OnTouchEvent (ev);

						// Masking removes the pointer-index bits, so a secondary finger's up event
						// matches PointerUp.
						var action = ev.Action & MotionEventActions.Mask;
						var pointerIndex = 0;
						float x;
						float y;

						switch (action) {
						case MotionEventActions.Down:
							
								// Unless OnDraw has already placed the bitmap, on the first touch
								// the offset that OnDraw used to place the
								// bitmap is copied into _posX/_posY. This keeps later drags
								// continuous with what was drawn, because the drawn bitmap itself
								// is later painted at the canvas origin.
								if (!firsttime) {
										if (bm.Width > bm.Height) {
												_posX += (Width /2) - (bm.Width/2);
												_posY += mLeftTop.Y;
										} else {
												_posX += mLeftTop.X;
												_posY += (Height / 2) - (bm.Height / 2);
										}
										firsttime = true;
								}
								_lastTouchX = ev.GetX ();
								_lastTouchY = ev.GetY ();
								_activePointerId = ev.GetPointerId (0);
								break;
						case MotionEventActions.Move:
								// A pointer's index can change between events, so the tracked
								// pointer is looked up by id every time.
								pointerIndex = ev.FindPointerIndex (_activePointerId);
								x = ev.GetX (pointerIndex);
								y = ev.GetY (pointerIndex);

								// Only move if the ScaleGestureDetector isn't processing a gesture.
								if (!_scaleDetector.IsInProgress) {

										float dx = x - _lastTouchX ;
										float dy = y - _lastTouchY;

										_posX += dx;
										_posY += dy;
										Invalidate ();

								}

								// The last position is updated even while scaling, so the drag
								// does not jump when the pinch ends.
								_lastTouchX = x;
								_lastTouchY = y;
								break;
						case MotionEventActions.Up:
								// On release the picture snaps back so it covers the frame again.
								justify ();
								break;
						case MotionEventActions.Cancel:
								_activePointerId = InvalidPointerId;
								break;
						case MotionEventActions.PointerUp:
								// Takes the index of the finger that was lifted. If it was the
								// tracked finger, tracking moves to the other one (index 1 or 0)
								// and the reference point resets to that finger, so the pan does
								// not jump.
								pointerIndex = (int)(ev.Action & MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIdShift;
								var pointerId = ev.GetPointerId (pointerIndex);
								if (pointerId == _activePointerId) {
										var newPointerIndex = pointerIndex == 0 ? 1 : 0;
										_lastTouchX = ev.GetX (newPointerIndex);
										_lastTouchY = ev.GetY (newPointerIndex);
										_activePointerId = ev.GetPointerId (newPointerIndex);
								}
								break;
						}
						// Returning true keeps this view receiving the rest of the gesture.
						return true;
				}


				//re-position within boundaries
				private void justify ()
				{
						if (_posX > mLeftTop.X && _posY > mLeftTop.Y) {
								float leftx = mLeftTop.X - _posX;
								float lefty = mLeftTop.Y - _posY ;
								_posX += leftx;
								_posY += lefty;
								Invalidate ();

						} else if (mRightBottom.X > (_posX + (picwidth*_scaleFactor)) && mRightBottom.Y > (_posY + (picheight*_scaleFactor))) {
								// The shift is positive, so the picture moves right and down until
								// its far edges meet the frame's. Example: a right edge at 1000
								// against a frame edge at 1080 adds 80 to _posX.
								float tempx = mRightBottom.X - (_posX + (picwidth*_scaleFactor));
								float tempy = mRightBottom.Y - (_posY + (picheight*_scaleFactor));
								_posX += tempx ;
								_posY += tempy;
								Invalidate ();
						} else if (mRightBottom.X > (_posX + (picwidth*_scaleFactor)) && _posY > mLeftTop.Y) {
								float tempx = (mRightBottom.X - (_posX + (picwidth*_scaleFactor)));
								float tempy = mLeftTop.Y - _posY;
								_posX += tempx;
								_posY += tempy;
								Invalidate ();
						} else if (mRightBottom.Y > (_posY + (picheight*_scaleFactor)) && _posX > mLeftTop.X) {
								float tempx =  mLeftTop.X - _posX;
								float tempy = mRightBottom.Y - (_posY + (picheight*_scaleFactor));
								_posX += tempx;
								_posY += tempy;
								Invalidate ();
						} else if (_posX > mLeftTop.X) {
								float tempx = mLeftTop.X - _posX;
								_posX += tempx;
								Invalidate ();
						} else if (_posY > mLeftTop.Y) {
								float tempx = mLeftTop.Y - _posY;
								_posY += tempx;
								Invalidate ();
						} else if (mRightBottom.X > (_posX + (picwidth*_scaleFactor))) {
								float tempx = mRightBottom.X - (_posX + (picwidth*_scaleFactor));
								_posX += tempx;
								Invalidate ();
						} else if (mRightBottom.Y > (_posY + (picheight*_scaleFactor))) {
								float tempy = mRightBottom.Y - (_posY + (picheight*_scaleFactor));
								_posY += tempy;
								Invalidate ();
						}
				}

				/// <summary>
				/// Zoom is applied about the canvas origin, and the pan offset is not changed here.
				/// </summary>
				private class MyScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
				{
						private readonly GestureRecognizerViewforCover _view;

						public MyScaleListener (GestureRecognizerViewforCover view)
						{
								_view = view;
						}

						public override bool OnScale (ScaleGestureDetector detector)
						{
								// Each pinch step multiplies the current zoom by the detector's
								// factor for that step.
								_view._scaleFactor *= detector.ScaleFactor;

								//check for scale limits
								if(_view._scaleFactor > 5){
									_view._scaleFactor = 5;
								}
								if(_view._scaleFactor <0.1f){
									_view._scaleFactor = 0.1f;
								}

								//keep the picture within the scale limits
								if((_view.picheight*_view._scaleFactor) < (_view.mRightBottom.Y - _view.mLeftTop.Y)){
									_view._scaleFactor =(float)(_view.mRightBottom.Y - _view.mLeftTop.Y)/(float)_view.picheight;
								}
								if((_view.picwidth*_view._scaleFactor) < (_view.mRightBottom.X - _view.mLeftTop.X)){
									_view._scaleFactor = (float)(_view.mRightBottom.X - _view.mLeftTop.X)/(float)_view.picwidth;
								}

								_view.Invalidate ();
								return true;
						}
				}

				}
}
