/*
 * Shows a photo behind a fixed square frame, lets the user drag it and pinch-zoom it, and then
 * cuts out the part inside the frame. The photo path comes from the view's Tag. On the first draw
 * the photo is decoded, rotated and scaled so it covers the frame on both axes, then kept in bm.
 * Touches move the offset _posX/_posY, and MyScaleListener changes _scaleFactor. justify pulls the
 * offset back so no empty area shows inside the frame. getCroppedImage maps the frame back into
 * bitmap pixels. A draw with Tag set must happen before any touch or crop, because those read bm.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.App;
using Android.Util;


namespace Velsavo.NewAndroidApp
{
    public class GestureRecognizerView:ImageView
    {
        /// <summary>
        /// Screen position of the bitmap's top-left corner before scaling; OnDraw translates the
        /// canvas by this offset.
        /// </summary>
        float _posX = 0.0f, _posY=0.0f;
        private float _lastTouchX;
        private float _lastTouchY;
        /// <summary>
        /// Id of the finger that drives dragging; InvalidPointerId after a cancel.
        /// </summary>
        private int _activePointerId = InvalidPointerId;
        private static readonly int InvalidPointerId = -1;
      
        private readonly ScaleGestureDetector _scaleDetector;
        /// <summary>
        /// Kept between 0.1 and 5, and never below the factor at which the image just covers the
        /// frame.
        /// </summary>
        private float _scaleFactor = 1.0f;
      
      
        Bitmap bm;
        /// <summary>
        /// One third of the screen width; resetPoints uses it as half the frame side for both axes.
        /// </summary>
        int mInitialWidthSize;
        int mInitialHeightSize;
        
        /// <summary>
        /// Frame corners in view pixels; the point (0,0) means the frame has not been placed yet.
        /// </summary>
        public Point mLeftTop;
        public Point mRightBottom;

        public DisplayMetrics mMetrics;
        int buttonHeight;
        /// <summary>
        /// True once the offset already includes the initial placement, so the first touch does not
        /// add it a second time.
        /// </summary>
        bool firsttime = false;
        /// <summary>
        /// True once bm has been built; later draws reuse it instead of decoding the file again.
        /// </summary>
        bool draw = false;

        /// <summary>
        /// Size of bm before zooming, read by justify and by the scale limits.
        /// </summary>
        public int picwidth, picheight;
      
      
        /// <summary>
        /// All three constructors set up the same scale detector, display metrics and unplaced
        /// frame points.
        /// </summary>
        public GestureRecognizerView(Context context,IAttributeSet attrs)
            : base(context, attrs)
        {
            _scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
            mMetrics = this.Resources.DisplayMetrics;
            mInitialWidthSize = mMetrics.WidthPixels / 3;
            mInitialHeightSize = mMetrics.HeightPixels /3;
       
            mLeftTop = new Point();
            mRightBottom = new Point();
       

        }
        public GestureRecognizerView(Context context, IAttributeSet attrs,int defStyle)
            : base(context,attrs,defStyle)
        {
            _scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
            mMetrics = this.Resources.DisplayMetrics;
            mInitialWidthSize = mMetrics.WidthPixels / 3;
            mInitialHeightSize = mMetrics.HeightPixels /3;
        
            mLeftTop = new Point();
            mRightBottom = new Point();

        }
      
        public GestureRecognizerView(Context context)
            : base(context, null, 0)
        {
            _scaleDetector = new ScaleGestureDetector(context, new MyScaleListener(this));
            mMetrics = this.Resources.DisplayMetrics;
            mInitialWidthSize = mMetrics.WidthPixels / 3;
            mInitialHeightSize = mMetrics.HeightPixels /3;
      
            mLeftTop = new Point();
            mRightBottom = new Point();
        }
        public void buttonLength(int height)
        {
            buttonHeight = height;
           
        }

        protected override void OnDraw(Canvas canvas)
        {
            //if not drawn yet, display the image, try not to reload the image. screen test shows that it is bad to reload an image in onDraw()
           base.OnDraw(canvas);
            // The frame is placed lazily here because the view's Width and Height are known only
            // once it has been laid out.
            if (mLeftTop.Equals(0, 0))
            {
                resetPoints();
            
            }
           
            canvas.Save();
            //translate the center of the small picture to the center of the canvas.
            canvas.Translate(_posX, _posY);
            // Translate followed by Scale puts bitmap pixel (u,v) at screen (_posX+u*s,
            // _posY+v*s), which getCroppedImage inverts.
            canvas.Scale(_scaleFactor, _scaleFactor);
            if(draw)
            {
               if(bm.Width>bm.Height)
               {
                    canvas.DrawBitmap(bm, 0, 0, null);
               }
               else
               {
                   canvas.DrawBitmap(bm, 0, 0, null);
               }
    
            }
            if (Tag != null && !draw)
            {
                // Tag must hold the image file path; the image is decoded close to the frame size,
                // then rotated by RotateBitmap.
                Bitmap outputImage = ScallingUtilities.DecodeResouce((string)this.Tag, mRightBottom.X - mLeftTop.X, mRightBottom.Y - mLeftTop.Y, ScallingUtilities.ScalingLogic.CROP);
                
                outputImage = ScallingUtilities.RotateBitmap(outputImage, (string)this.Tag);
                     
                // For a landscape image, the height is matched to the frame first, and the image
                // is scaled up further if it is still too narrow. Example: a 720x720 frame and a
                // 1600x1200 image give 960x720.
                if(outputImage.Width > outputImage.Height)
                {
                    picwidth = (int)((float)(mRightBottom.Y - mLeftTop.Y) / outputImage.Height * outputImage.Width);
                    picheight = mRightBottom.Y - mLeftTop.Y;

                    if(picwidth< mRightBottom.X - mLeftTop.X)
                    {
                        picheight = (int)(((float)(mRightBottom.X - mLeftTop.X)/(float)picwidth) * picheight);
                        picwidth = mRightBottom.X - mLeftTop.X;
                    }

                    bm = ScallingUtilities.CreateScaledBitmap(outputImage, picwidth, picheight, ScallingUtilities.ScalingLogic.CROP);
                    
                    canvas.DrawBitmap(bm, mLeftTop.X - (base.Width/2 - bm.Width/2), mLeftTop.Y, null);
                }
                else
                {
                    // For a portrait or square image, the width is matched to the frame first, and
                    // the height is raised if it still falls short.
                    picwidth = mRightBottom.X - mLeftTop.X;
                    picheight = (int)((float)(mRightBottom.X - mLeftTop.X)/outputImage.Width * outputImage.Height);

                    if (picheight < mRightBottom.Y - mLeftTop.Y)
                    {
                        picwidth = (int)(((float)(mRightBottom.Y - mLeftTop.Y)/(float)picheight)*picwidth);
                        picheight = mRightBottom.Y - mLeftTop.Y;
                    }
                    bm = ScallingUtilities.CreateScaledBitmap(outputImage, picwidth, picheight, ScallingUtilities.ScalingLogic.CROP);

                    canvas.DrawBitmap(bm, mLeftTop.X, mLeftTop.Y  - (base.Height / 2 - bm.Height / 2), null);
                }
                // If justify shifts the offset on this first draw, firsttime is set so the Down
                // handler does not also add the placement offset.
                justify();
                if(_posX != 0 || _posY != 0)
                    firsttime = true;
                outputImage.Recycle();
                // From now on only the cached bm is drawn at the current offset and scale.
                draw = true;
               
            }
            canvas.Restore();
           
        }

        public void resetPoints()
        {
            // Example: a 1080-pixel-wide screen and a 1080x1200 view give a side of 720, with
            // mLeftTop (180,240) and mRightBottom (900,960).
            mLeftTop.Set(base.Width / 2 - mInitialWidthSize, base.Height / 2 - mInitialWidthSize);
            mRightBottom.Set(mLeftTop.X + 2 * mInitialWidthSize, mLeftTop.Y + 2*mInitialWidthSize);
            
        }
        /// <summary>
        /// Inverts the draw transform: x = (frame left - _posX) / scale. Example: a frame left of
        /// 180, _posX 120 and scale 1.5 give x 40 and width 720/1.5 = 480. bm is replaced by the
        /// cut, so later draws show only the cut. CreateBitmap rejects a rectangle that falls
        /// outside bm.
        /// </summary>
        public Bitmap getCroppedImage()
        {
            if(_posX ==0 && _posY==0) //for the case that the image is never being dragged, the offset is set to be default one.
            {
                if(bm.Width > bm.Height)
                {
                    _posX += (base.Width / 2 - bm.Width / 2);
                    _posY += mLeftTop.Y;
                }
                else
                {
                    _posX += mLeftTop.X;
                    _posY += (base.Height / 2 - bm.Height / 2);
                }
            }
            //make the amount scaled well. cut away the margin at every position.
             int x = (int)((mLeftTop.X -  _posX)/_scaleFactor);
             int y = (int)((mLeftTop.Y - _posY)/_scaleFactor);
             int width = (int)((mRightBottom.X - mLeftTop.X)/_scaleFactor);
             int height = (int)((mRightBottom.Y - mLeftTop.Y)/_scaleFactor);

            bm = Bitmap.CreateBitmap(bm, x, y, width, height);
             
            return bm;
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            // Let the ScaleGestureDetector inspect all events.
            _scaleDetector.OnTouchEvent(ev);
            
            // Masking strips the pointer-index bits so that, for example, a second finger's
            // PointerUp still matches its case below.
            MotionEventActions action = ev.Action & MotionEventActions.Mask;
            

            switch(action)
            {
                case MotionEventActions.Down:
                    // On the first touch, unless justify in OnDraw has already moved the offset,
                    // applies the centring offset that OnDraw used, so dragging starts from where
                    // the image appears.
                    if(!firsttime)
                    {
                        if(bm.Width>bm.Height)
                        {
                            _posX +=(base.Width / 2 - bm.Width / 2);
                            _posY += mLeftTop.Y;
                        }
                        else
                        {
                            _posX += mLeftTop.X;
                            _posY +=(base.Height / 2 - bm.Height / 2);
                        }
             
                        firsttime = true;
                    }
                    _lastTouchX = ev.GetX();
                    _lastTouchY = ev.GetY();
                    // The first finger down becomes the active pointer.
                    _activePointerId = ev.GetPointerId(0);
                    break;
                case MotionEventActions.Move:
                    // Looked up by id because pointer indices change as fingers go down and up,
                    // while ids stay the same.
                    var pointerIndex = ev.FindPointerIndex(_activePointerId);
                    var x = ev.GetX(pointerIndex);
                    var y = ev.GetY(pointerIndex);
    
                    // Only move if the ScaleGestureDetector isn't processing a gesture.
                    if (!_scaleDetector.IsInProgress)
                    {
                        var dx = x - _lastTouchX;
                        var dy = y - _lastTouchY;
                        _posX = _posX +dx;
                        _posY = _posY + dy;
                          this.Invalidate();
                    }
                    // Updated even while scaling so dragging resumes after a pinch without a jump.
                    _lastTouchX = x;
                    _lastTouchY = y;
                    break;
                
                case MotionEventActions.Up:
   
                    // On release, the offset snaps back so the frame shows no empty area.
                    justify();

                    break;
                case MotionEventActions.Cancel:
                
                    _activePointerId = InvalidPointerId;
                    break;
                case MotionEventActions.PointerUp:
                    // The pointer index sits above bit 8 of the action. For example, an action of
                    // 0x0106 is a PointerUp for index 1.
                    var pointerIndex3 = ((int) ev.Action & (int)MotionEventActions.PointerIndexMask) >> 8;
                    var pointerId = ev.GetPointerId(pointerIndex3);
                    if (pointerId == _activePointerId)
                    {
                        // When the dragging finger lifts, the other of the first two fingers takes
                        // over, and the last touch is reset so the image does not jump.
                        var newPointerIndex = pointerIndex3 == 0 ? 1 : 0;
                        _lastTouchX = ev.GetX(newPointerIndex);
                        _lastTouchY = ev.GetY(newPointerIndex);
                        _activePointerId = ev.GetPointerId(newPointerIndex);
                    }
                    break;
            }
            // Returning true keeps later events of the same gesture coming to this view.
            return true;
        }

        /// <summary>
        /// Tests each combination of empty edges in order and fixes only the first that matches in
        /// each call. The image's right edge is at _posX + picwidth*scale. Example: _posX 100,
        /// picwidth 960 and scale 0.8 give 868, which is short of a frame right of 900, so the
        /// image moves right by 32.
        /// </summary>
        void justify()
        {
            //if existens unnecessary left bank, remove it. similar operation to right dank, top bank and bottom blank.
            if(_posX > mLeftTop.X && _posY > mLeftTop.Y) //unnecessay top or left blank when frame height < image hegit
            {
                float     dx = mLeftTop.X - _posX;
                float     dy = mLeftTop.Y - _posY;
                _posX += dx;
                _posY += dy;
                this.Invalidate();
            }
            else if(mRightBottom.X > _posX + picwidth * _scaleFactor && mRightBottom.Y > _posY + picheight *_scaleFactor)//exist unecessary bottom and right blank. when image scaled view width > frame width or imag scaled view height > frame height
            {
                float dx = mRightBottom.X - (_posX + picwidth*_scaleFactor) ;
                float dy =  mRightBottom.Y - (_posY + picheight*_scaleFactor);
                _posX += dx;
                _posY +=  dy;
                this.Invalidate();
            }
            else if(mRightBottom.X > _posX + picwidth *_scaleFactor && _posY > mLeftTop.Y) //unnecessary left and bottom blank, when image scaled view width > frame width
            {
              float  dx = mRightBottom.X - (_posX + picwidth *_scaleFactor);
              float  dy = mLeftTop.Y - _posY;
              _posX += dx;
              _posY += dy;
              this.Invalidate();
            }
            else if(mRightBottom.Y > _posY + picheight *_scaleFactor && _posX >mLeftTop.X) //top an right blank unnecessary
            {
                float dx = mLeftTop.X - _posX;
                float dy = mRightBottom.Y - (_posY + picheight * _scaleFactor);
                _posX += dx;
                _posY += dy;
                this.Invalidate();
            }
             
            else if(_posX > mLeftTop.X) //unnecessary left blank
            {

                float dx = mLeftTop.X - _posX;
                _posX += dx;
                this.Invalidate();
            }
            else if(_posY > mLeftTop.Y)  //top blank unnecessary
            {
                float dy = mLeftTop.Y - _posY; 
                _posY += dy;
                this.Invalidate();

            }
            else if(mRightBottom.X > _posX + picwidth * _scaleFactor) //right blank unnecessary
            {
                float dx = mRightBottom.X - (_posX + picwidth * _scaleFactor);
                _posX += dx;
                this.Invalidate();
            }
            else if(mRightBottom.Y > _posY + picheight * _scaleFactor)//bottom blank unnecessary
            {
                float dy = mRightBottom.Y - (_posY + picheight * _scaleFactor); 
                _posY += dy;
                this.Invalidate();
            }
        }

        private class MyScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
        {
            private readonly GestureRecognizerView _view;

            public MyScaleListener(GestureRecognizerView view)
            {
                _view = view;
            }

            public override bool OnScale(ScaleGestureDetector detector)
            {
                // detector.ScaleFactor is the change since the last event, so multiplying builds
                // up the overall zoom.
                _view._scaleFactor *= detector.ScaleFactor;
                
                //limit the size of the scale factor
                if (_view._scaleFactor > 5.0f)
                {
                    _view._scaleFactor = 5.0f;
                }
                if(_view._scaleFactor < 0.1f)
                {
                    _view._scaleFactor = 0.1f;
                }

                //need to limit maximum reduction size for the new added right and bottom barrier space
                //height < middle ground height
                if (_view.picheight*_view._scaleFactor < _view.mRightBottom.Y - _view.mLeftTop.Y)
                {
                    //calculate the size and make it zoomed in 
                    _view._scaleFactor = (float)((_view.mRightBottom.Y - _view.mLeftTop.Y)/ (float)_view.picheight);
     
                }
                // Runs after the height check, so the final factor is at least the minimum for
                // both axes. Example: picheight 720 with a 720-pixel frame gives a minimum of 1.0.
                if (_view.picwidth * _view._scaleFactor < _view.mRightBottom.X - _view.mLeftTop.X)
                {
                    //calculate the size and make it zoomed in 
                    _view._scaleFactor = (float)((_view.mRightBottom.X - _view.mLeftTop.X) / (float)_view.picwidth);
                }


                // Redraws with the new factor; returning true tells the detector the change was
                // used.
                _view.Invalidate();
                return true;
            }
        }
       
    }
}
