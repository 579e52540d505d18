/*
 * Defines a sprite that moves by a fixed step on each update, steps through a timed frame
 * sequence, draws one frame cut from a grid-laid texture sheet and tests pixel-level overlap with
 * another sprite. Init sets the texture key, frame size, scale, position and pivot. SetAni builds
 * the frame list that Update advances against the screen manager's total time. Draw renders the
 * current frame and records iDst, which iCenter and iTop read. InitColision must run on a sprite
 * before isHit can find a hit against it, and on the target so its edge points exist.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace selnero
{
    /// <summary>
    /// Groups a named sound effect with a playing instance and a 3D emitter and listener.
    /// </summary>
    public class Snd
    {
        public string iName;
        public Microsoft.Xna.Framework.Audio.SoundEffect soundeffect;
        public Microsoft.Xna.Framework.Audio.SoundEffectInstance seIns;
        public Microsoft.Xna.Framework.Audio.AudioEmitter emitter;
        public Microsoft.Xna.Framework.Audio.AudioListener listener;
    }

    public class Charas
    {
        public bool iUse;
        public string texKey = "";
        public bool isLoop = true;
        public Vector2 iPos;
        public Vector2 iAdd;
        public Vector2 iPosInit;
        public Rectangle iSrc;
        public Rectangle iDst;
        public float iSpeed;
        public float iScale;
        public Vector2 iAxis;
        public int iPtn;
        public List<sAni> iAni;
        public bool isLast;
        public double AniSt;
        public int iWaitDef;
        public bool Visible = true;
        public ScreenManager imgr;
        /// <summary>
        /// aPtn is the sheet cell index, iFlip mirrors that frame horizontally, and aNxt is the
        /// time offset from AniSt after which Update moves past this frame.
        /// </summary>
        public struct sAni {
            public int aPtn;
            public int aNxt;
            public int aLast;
            public bool iFlip;
        }
        public List<Vector2> iLstCols = new List<Vector2>();
        public Microsoft.Xna.Framework.Color[] iCols;
        /// <summary>
        /// Opacity of the red overlay Draw paints on top of the sprite; each draw multiplies it by
        /// 0.9 (1.0, 0.9, 0.81...) until it drops to 0.1 or below, when it is reset to 0.
        /// </summary>
        public float iRedZone;
        public int ColW;
        public int ColH;
        public Point iCenter {
            get{
                return  new Point(iDst.Center.X,iDst.Center.Y);
            }
        }
        public Point iTop
        {
            get
            {
                return new Point(iDst.Center.X, iDst.Y);
            }
        }
        public bool IsFaceHitOK = false;
        
        /// <summary>
        /// iAdd starts at (1,0), so a sprite moves right on each Update until Init sets it to zero.
        /// </summary>
        public Charas()
        {
            iSpeed = 1;
            iUse = false;
            iPos = Vector2.Zero;
            iAdd = new Vector2(1,0);
            iSrc = Rectangle.Empty;
            iAni = new List<sAni>();
        }
        public void iHandleInput(InputState input)
        {

        }

        /// <summary>
        /// alignはBottomとCenter
        /// </summary>
        /// <param name="src">texkeyの切り取るベース</param>
        /// <param name="scale">表示倍率</param>
        /// <param name="_pos">表示座標</param>
        /// <param name="_iAxis">基準</param>
        public void Init(string _texKey, ScreenManager _imgr, Microsoft.Xna.Framework.Rectangle src, float scale, Vector2 _pos, iAlign _iAxis)
        {
            texKey = _texKey;
            iSrc = src;
            iScale = scale;
            isLast = false;
            imgr = _imgr;
            iPos = _pos;
            iPosInit = _pos;
            Visible = true;
            iAdd = Vector2.Zero;
            SetAni(true, new int[] { 0 });
            float w = iSrc.Width;
            float h = iSrc.Height;
            
            

            // For a 32x48 frame, Bottom gives the pivot (16,48) and Center gives (16,24); any
            // other alignment leaves iAxis as it was.
            if (_iAxis == iAlign.Bottom) iAxis = new Vector2(w / 2, h);
            else if (_iAxis == iAlign.Center) iAxis = new Vector2(w / 2, h / 2);
        }
        /// <summary>
        /// Each target edge point goes from the target's texture space to world space and then into
        /// this sprite's texture space. With point (10,20), axis (16,48), scale 2 and position
        /// (100,200), the world point is (88,144). With this sprite at (80,140), scale 1 and axis
        /// (16,16), that becomes (24,20). Points outside this texture are skipped.
        /// </summary>
        public  bool isHit(Charas Tgt)
        {
            bool r = false;
           
            if (iCols == null) return false;

            foreach (Vector2 p in Tgt.iLstCols )
            {
                
                //対象コリジョン配列
                Vector2 p1 = (p - Tgt.iAxis) * Tgt.iScale + Tgt.iPos;
                //自分コリジョン配列
                p1 = (p1 - this.iPos) / this.iScale + this.iAxis;

                //チェック状態算出
                if (p1.X >= ColW || p1.Y >= ColH || p1.X < 0 || p1.Y < 0) continue;

                // Only a pixel with alpha above 10 counts as solid, and the first solid one ends
                // the search.
                if (iCols[(int)p1.X + ((int)p1.Y ) * ColW].A > 10)
                {
                    r = true;break;
                }
            }
            
            return r;
        }
        /// <summary>
        /// Caches every pixel of the whole texture, not just one frame. For each row it keeps the
        /// first and last pixel with alpha of 10 or more. A row with a single such pixel adds one
        /// point, and a fully clear row adds none.
        /// </summary>
        public  void InitColision()
        {
            Texture2D texc = imgr.gTex(texKey);

            //渡しやすいように縦横を持っておく
            ColW = texc.Width;
            ColH = texc.Height;
            iCols = new Microsoft.Xna.Framework.Color[ColW * texc.Height];

            //すべてのピクセル情報を配列に格納
            texc.GetData<Microsoft.Xna.Framework.Color>(iCols);


            //raycasting
            iLstCols.Clear();

            //縦
            for (int y=0; y<texc.Height; y ++)
            {
                //最初と最後だけ保存しておく
                Vector2 iStart = new Vector2(-1, -1);
                Vector2 iEnd = new Vector2(-1, -1);

                //横
                for (int x = 0; x < ColW; x++)
                {
                    Microsoft.Xna.Framework.Color c = iCols[x + y * texc.Width];
                    if (c.A < 10) continue;
                    
                    if (iStart.X == -1) iStart = new Vector2(x, y);
                    // Because x only grows, every opaque pixel replaces iEnd, so it ends on the
                    // row's last one.
                    if (x > iEnd.X)     iEnd = new Vector2(x, y);
                }
                if (iStart.X != -1) {
                    iLstCols.Add(iStart);
                    if (iEnd!=iStart)iLstCols.Add(iEnd);
                }
            }
        }
        public void SetAni(bool _isLoop ,int[] spt)
        {
            SetAni(_isLoop, 1, spt);
        }
        /// <summary>
        /// A negative number selects that frame mirrored, so frame 0 can never be flipped. With
        /// wait 5 and {3,-3,4}, the offsets are 0, 5 and 10. AniSt is reset to the current time.
        /// </summary>
        public void SetAni(bool _isLoop, int _wait ,params int[] spt)
        {
            iPtn = 0;
            isLast = false;
            int cnt = 0;
            isLoop = _isLoop;
            iWaitDef = _wait;

            iAni.Clear();
            foreach (int f in spt)
            {
                iAni.Add(new sAni { 
                    aPtn = System.Math.Abs(f), 
                    iFlip = f < 0 ,
                    aNxt = _wait * cnt });
                cnt ++;
            }
            
            AniSt = imgr.TTM_Total();
        }

        public void Update(double gt)
        {
            iPos += iAdd;
            double t = imgr.TTM_Total();
            // Update moves at most one frame per call, so a slow update rate stretches the
            // sequence.
            if (t > AniSt + iAni[iPtn].aNxt)
            {
                iPtn ++;
            }
            // Past the end, a looping sequence restarts at frame 0 and a non-looping one holds the
            // last frame. Both set isLast and push AniSt forward by iWaitDef.
            if (iPtn >= iAni.Count)
            {
                if (isLoop)
                {
                    iPtn = 0;
                    AniSt = t + iWaitDef;
                    isLast = true;
                }
                else
                {
                    iPtn = iAni.Count - 1;
                    isLast = true;
                    AniSt = t + iWaitDef;
                }
            }
        }

        public void Draw()
        {
            // Returning here also skips the iDst update. This guard keeps iGetTexParts from
            // dividing by a zero frame width.
            if (iAni.Count == 0) return;
            int w = iSrc.Width;
            int h = iSrc.Height;
            if (w == 0 || h == 0) return;
            
            Texture2D tex = imgr.gTex(texKey);
            
            int imgw = tex.Width;

            Rectangle src = iGetTexParts(iAni[iPtn].aPtn, imgw, w, h);

            SpriteEffects si = SpriteEffects.None;
            if (iAni[iPtn].iFlip) si = SpriteEffects.FlipHorizontally;
            if (Visible)
            {
                imgr.spriteBatch.Draw(imgr.gTex(texKey), iPos, src, Microsoft.Xna.Framework.Color.White, 0, iAxis, iScale, si, 0);
                // The red overlay is skipped while IsFaceHitOK is true.
                if (iRedZone > 0.1f && IsFaceHitOK == false)
                {
                    imgr.spriteBatch.Draw(imgr.gTex(texKey), iPos, src, Microsoft.Xna.Framework.Color.Red * iRedZone, 0, iAxis, iScale, si, 0);
                    iRedZone *= 0.9f;
                }
                else
                {
                    iRedZone = 0;
                }
            }

            // iDst is updated even when the sprite is invisible. It is the scaled on-screen
            // rectangle with the pivot applied.
            iDst = new Rectangle((int)(iPos.X - iAxis.X * iScale), (int)(iPos.Y - iAxis.Y * iScale), (int)(w * iScale), (int)(h * iScale));
        }
        /// <param name="num">パターン数</param>
        /// <param name="ow">元画像ｗ</param>
        /// <param name="tw">切り取るｗ</param>
        /// <param name="th">切り取るｈ</param>
        public Rectangle iGetTexParts(int num, int ow, int tw, int th)
        {
            Rectangle r = new Rectangle();
            int oox = ow / tw;
            int cw = 0;
            int ch = 0;

            cw = (num % oox);
            ch = num / oox;

            r = new Rectangle(1 + (cw * tw), 1 + (ch * th), tw,th);
            return r;
        }
    }
}
