/*
 * Flashes a timed tint over a character's sprite children and separately controls their fade and
 * sorting order. Awake loads the material if none is set, then sorts the accepted child renderers
 * into lists by component kind, and Update, PlayCloaking and Tigger later iterate those lists.
 * PlayEffect picks a target tint from the shared config and Tigger arms the cycle with a
 * zero-alpha tint. Update waits out the delay, eases the tint alpha up toward 1 and back toward 0,
 * and pushes the color to every collected target each frame while activeChange is set.
 * PlayCloaking sets RoleAlpha and recomputes sorting orders from world z.
 */
using System;
using System.Collections.Generic;
using Anima2D;

using UnityEngine;


    public class ShaderoRoleCtrl : MonoBehaviour
    {
        public RoleEffect_Type EffectName;
        /// <summary>
        /// Pushed to shaders as _SpriteFade by changeAlpha(Renderer) and used as vertex alpha for
        /// mesh and Uni2D sprites; PlayCloaking overwrites it, and exactly 1 resets sorting order
        /// to 0.
        /// </summary>
        [Range(0, 1)]
        public float RoleAlpha = 1f;

        /// <summary>
        /// RGB comes from the chosen target color, while the alpha is animated by Update from 0 up
        /// toward 1 and back toward 0; it is both sent as the shader property of the same name and
        /// blended into vertex colors.
        /// </summary>
        public Color _TintRGBA_Color_1;

        protected string materialName = "RoleMaterial";
        protected string animCtrlName = "Role";

        protected readonly string materialPath = ResourceType.Materials + "/Shadero/";
        protected readonly string animControllerPath = ResourceType.ShaderoSprite + "/Animator/";

        private Animator anim;
        public Material material;

        private ShaderoRoleConfig _shaderoConfig;
        /// <summary>
        /// Fetched from GameRunningData on first access and cached afterwards, so a later
        /// replacement of that instance's config is not picked up.
        /// </summary>
        protected ShaderoRoleConfig shaderoConfig
        {
            get
            {
                if (_shaderoConfig == null)
                {
                    _shaderoConfig = GameRunningData.Instance.shaderoConfig;
                }
                return _shaderoConfig;
            }
        }

        private float delayTime
        {
            get
            {
                return shaderoConfig.DelayTime;
            }
        }

        /// <summary>
        /// Used as a constant per-frame Lerp factor, so the rise is exponential and frame-rate
        /// dependent: with 0.1, alpha goes 0, 0.1, 0.19, 0.271 and so on.
        /// </summary>
        private float toSpeed
        {
            get
            {
                return shaderoConfig.ToSpeed;
            }
        }

        private float restoreSpeed
        {
            get
            {
                return shaderoConfig.RestoreSpeed;
            }
        }

        /// <summary>
        /// Filled once in Awake; renderers holds every accepted renderer, and the other three hold
        /// the subsets by component, so one object can appear in several lists.
        /// </summary>
        private List<SpriteRenderer> sprites;
        private List<Renderer> renderers;
        private List<SpriteMeshInstance> spriteMeshs;
        private List<Uni2DSprite> _uniSprites;

        /// <summary>
        /// One block is reused for all renderers; each call reads the renderer's current block into
        /// it before setting a value, so earlier per-renderer values are not carried across.
        /// </summary>
        private MaterialPropertyBlock prop;

        /// <summary>
        /// Matched as case-sensitive substrings of the renderer's name, so any name containing one
        /// of these fragments anywhere is skipped.
        /// </summary>
        private readonly List<string> blackList = new List<string>() { "Effect", "Shadow", "EF_", "_FX" };

        public void Awake()
        {
            if (material == null)
            {
                material = GameRunningData.Instance.Load(materialPath + materialName, CacheResType.None) as Material;
                if (material == null)
                {
                    Debug.LogError(string.Format("The path not have Material:{0}", materialPath + materialName));
                }
            }

            // The null check keeps a second Awake call from rebuilding the lists and adding
            // duplicates.
            if (renderers == null)
            {
                renderers = new List<Renderer>(15);
                sprites = new List<SpriteRenderer>(15);
                spriteMeshs = new List<SpriteMeshInstance>();
                _uniSprites = new List<Uni2DSprite>();
                // Inactive children are included, so objects disabled at this moment still receive
                // effects later.
                Renderer[] _renderers = transform.GetComponentsInChildren<Renderer>(true);
                int j = 0, len1 = _renderers.Length;
                for (; j < len1; j++)
                {
                    if (_checkMask(_renderers[j].transform))
                    {
                        continue;
                    }
                    if (_renderers[j].transform.CompareTag("Effect"))
                    {
                        continue;
                    }
                    string _name = _renderers[j].name;

                    bool isFit = false;
                    for (int i1 = 0, len = blackList.Count; i1 < len; i1++)
                    {
                        if (_name.Contains(blackList[i1]))
                        {
                            isFit = true;
                            break;
                        }
                    }

                    if (isFit)
                    {
                        continue;
                    }

                    SpriteRenderer _sprite = _renderers[j].GetComponent<SpriteRenderer>();
                    SpriteMeshInstance _spriteMesh = _renderers[j].gameObject.GetComponent<SpriteMeshInstance>();
                    Uni2DSprite _uniSprite = _renderers[j].gameObject.GetComponent<Uni2DSprite>();
                    // Renderers with none of the three supported components, such as particle or
                    // mesh renderers, are left out entirely.
                    if (_sprite == null && _spriteMesh == null && _uniSprite == null)
                    {
                        continue;
                    }
                    if (_spriteMesh != null)
                    {
                        spriteMeshs.Add(_spriteMesh);
                    }
                    if (_sprite != null)
                    {
                        sprites.Add(_sprite);
                        // Only SpriteRenderer objects get the shared material; mesh and Uni2D
                        // objects keep theirs and are tinted through vertex colors instead.
                        _renderers[j].material = material;
                    }
                    if (_uniSprite != null)
                    {
                        _uniSprites.Add(_uniSprite);
                    }
                    renderers.Add(_renderers[j]);

                }
            }

            isTrigger = false;
            prop = new MaterialPropertyBlock();
        }

        /// <summary>
        /// Returns true if the transform itself or any ancestor up to the root carries a
        /// SpriteMask.
        /// </summary>
        private bool _checkMask(Transform trans)
        {
            Transform temp = trans;
            if (temp.GetComponent<SpriteMask>() != null)
            {
                return true;
            }
            while (temp.parent != null)
            {
                if (temp.parent.GetComponent<SpriteMask>() != null)
                {
                    return true;
                }
                temp = temp.parent;
            }
            return false;
        }

        /// <summary>
        /// startToTarget marks the rise as finished and the fall as running; isTrigger means a
        /// cycle is armed; isUsing means the delay has elapsed; activeChange gates the per-frame
        /// color pushes.
        /// </summary>
        private bool startToTarget;
        protected bool activeChange;
        private bool isTrigger;
        private bool isUsing;

        private float time;

        public void Update()
        {
            if (!isTrigger) return;

            // time starts at the config delay; once it drops below zero isUsing latches true, so
            // with a 0.5 delay at 60 fps the flash starts after about 31 frames.
            time -= Time.deltaTime;
            if (time < 0)
            {
                isUsing = true;
            }

            if (!isUsing) return;
            if (!startToTarget)
            {
                _TintRGBA_Color_1.a = Mathf.Lerp(_TintRGBA_Color_1.a, 1, toSpeed);
                // Lerp never reaches 1 exactly, so being within 0.01 counts as arriving and
                // switches to the fall phase.
                if (Mathf.Abs(1f - _TintRGBA_Color_1.a) < 0.01f)
                {
                    startToTarget = true;
                }
            }

            // Not an else: on the frame the rise finishes, the fall starts immediately.
            if (startToTarget)
            {
                _TintRGBA_Color_1.a = Mathf.Lerp(_TintRGBA_Color_1.a, 0, restoreSpeed);
                // Once alpha is under 0.01 the cycle ends and isTrigger is cleared, so Update
                // returns at its first check until the next trigger.
                if (Mathf.Abs(_TintRGBA_Color_1.a) < 0.01f)
                {
                    startToTarget = false;
                    isUsing = false;
                    isTrigger = false;
                }
            }

            // The push still runs on the frame the cycle ends, so the nearly zero alpha is applied
            // before activeChange is cleared below.
            if (activeChange)
            {
                for (int i = 0, len = renderers.Count; i < len; i++)
                {
                    changeColor(renderers[i]);
                }
                for (int i = 0; i < spriteMeshs.Count; i++)
                {
                    changeColor(spriteMeshs[i], _TintRGBA_Color_1);
                }
                for (int i = 0; i < _uniSprites.Count; i++)
                {
                    changeColor(_uniSprites[i], _TintRGBA_Color_1);
                }
            }

            if (!isUsing)
            {
                activeChange = false;
            }
        }

        /// <summary>
        /// For alpha below 1 the sorting order is derived from world z; for z = -3.456, temp is
        /// 3.456, rounding gives 3.46, the sum is 6.916 and the cast truncates to 6; for z = 2.5 it
        /// gives 5 + 2.5 = 7.5, so 7.
        /// </summary>
        public void PlayCloaking(float _alpha)
        {
            RoleAlpha = _alpha;

            int j = 0, len = sprites.Count;
            for (; j < len; j++)
            {
                if (sprites[j] != null)
                {
                    if (RoleAlpha == 1)
                    {
                        sprites[j].sortingOrder = 0;
                    }
                    else
                    {
                        float order = sprites[j].transform.position.z;
                        if (order <= 0)
                        {
                            var temp = Mathf.Abs(order);
                            order = temp + Mathf.Round(temp * 100f) / 100;
                        }
                        else
                        {
                            order = order * 2 + Mathf.Round(order * 100f) / 100;
                        }
                        sprites[j].sortingOrder = (int)order;
                    }
                }
                // With one argument this resolves to the Renderer overload, so the sprite's fade
                // is set through the _SpriteFade shader property, not through its color.
                changeAlpha(sprites[j]);
            }

            for (int i = 0, len1 = spriteMeshs.Count; i < len1; i++)
            {
                if (spriteMeshs[i] != null)
                {
                    if (RoleAlpha == 1)
                    {
                        spriteMeshs[i].sortingOrder = 0;
                    }
                    else
                    {
                        float order = spriteMeshs[i].transform.position.z;
                        if (order <= 0)
                        {
                            var temp = Mathf.Abs(order);
                            order = temp + Mathf.Round(temp * 100f) / 100;
                        }
                        else
                        {
                            order = order * 2 + Mathf.Round(order * 100f) / 100;
                        }
                        spriteMeshs[i].sortingOrder = (int)order;
                    }

                }
                // Mesh instances take RoleAlpha as vertex color alpha instead of a shader
                // property.
                changeAlpha(spriteMeshs[i], RoleAlpha);
            }

            for (int i = 0, len2 = _uniSprites.Count; i < len2; i++)
            {
                // A null entry falls into the else branch, which checks for null again and skips
                // the sort update; changeAlpha below then returns early.
                if (RoleAlpha == 1 && _uniSprites[i] != null)
                {
                    _uniSprites[i].SortingOrder = 0;
                }
                else
                {
                    if (_uniSprites[i] != null)
                    {
                        float order = _uniSprites[i].transform.position.z;
                        if (order <= 0)
                        {
                            var temp = Mathf.Abs(order);
                            order = temp + Mathf.Round(temp * 100f) / 100;
                        }
                        else
                        {
                            order = order * 2 + Mathf.Round(order * 100f) / 100;
                        }
                        _uniSprites[i].SortingOrder = (int)order;
                    }
                }
                changeAlpha(_uniSprites[i], RoleAlpha);
            }
        }

        /// <summary>
        /// Reading the existing block first keeps values already set on the renderer, such as
        /// _SpriteFade, when the tint is written.
        /// </summary>
        protected void changeColor(Renderer _renderer)
        {
            if (_renderer == null)
            {
                return;
            }
            _renderer.GetPropertyBlock(prop);
            prop.SetColor("_TintRGBA_Color_1", _TintRGBA_Color_1);
            _renderer.SetPropertyBlock(prop);
        }

        protected void changeColor(SpriteMeshInstance _spriteMesh, Color _color)
        {
            if (_spriteMesh == null)
            {
                return;
            }
            // Each channel becomes 1 - (1 - c) * a: at alpha 0 it is white, at alpha 1 the full
            // tint; a channel of 0.2 at alpha 0.5 gives 1 - 0.8 * 0.5 = 0.6. The mesh keeps its
            // own alpha.
            _spriteMesh.color = new Color(1 - (1 - _color.r) * _color.a, 1 - (1 - _color.g) * _color.a, 1 - (1 - _color.b) * _color.a, _spriteMesh.color.a);
        }

        protected void changeColor(Uni2DSprite _sprite, Color _color)
        {
            if (_sprite == null)
            {
                return;
            }
            // Same blend as the mesh overload, but the existing alpha is divided by 255f before
            // reuse while the new channels are on a 0 to 1 scale.
            _sprite.VertexColor = new Color(1 - (1 - _color.r) * _color.a, 1 - (1 - _color.g) * _color.a, 1 - (1 - _color.b) * _color.a, _sprite.VertexColor.a / 255f);


        }

        public void changeAlpha(Renderer _renderer)
        {
            if (_renderer == null)
            {
                return;
            }
            _renderer.GetPropertyBlock(prop);
            prop.SetFloat("_SpriteFade", RoleAlpha);
            _renderer.SetPropertyBlock(prop);
        }

        protected void changeAlpha(SpriteRenderer _sprite, float _alpha)
        {
            if (_sprite == null)
            {
                return;
            }
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, _alpha);
        }

        protected void changeAlpha(SpriteMeshInstance _spriteMesh, float _alpha)
        {
            if (_spriteMesh == null)
            {
                return;
            }
            _spriteMesh.color = new Color(_spriteMesh.color.r, _spriteMesh.color.g, _spriteMesh.color.b, _alpha);
        }

        protected void changeAlpha(Uni2DSprite _sprite, float _alpha)
        {
            if (_sprite == null)
            {
                return;
            }
            // The current RGB channels are divided by 255f and combined with the new 0 to 1 alpha.
            _sprite.VertexColor = new Color(_sprite.VertexColor.r / 255f, _sprite.VertexColor.g / 255f, _sprite.VertexColor.b / 255f, _alpha);
        }

        /// <summary>
        /// Stops the per-frame color pushes only; the timer and alpha animation keep running in
        /// Update because isTrigger is left set.
        /// </summary>
        public void PlayOver()
        {
            activeChange = false;
        }

        /// <summary>
        /// Resets sprite and mesh vertex colors to white; it returns early when both lists are
        /// empty, a null entry ends the method at that point, and Uni2D sprites are not touched.
        /// </summary>
        public void Init()
        {
            if (sprites == null || sprites.Count == 0)
            {
                if (spriteMeshs == null || spriteMeshs.Count == 0)
                {
                    return;
                }
            }

            for (int i = 0, len = sprites.Count; i < len; i++)
            {
                if (sprites[i] == null)
                {
                    return;
                }
                sprites[i].color = Color.white;
            }
            for (int i = 0, len = spriteMeshs.Count; i < len; i++)
            {
                if (spriteMeshs[i] == null)
                {
                    return;
                }
                spriteMeshs[i].color = Color.white;
            }
        }

        /// <summary>
        /// Keeps its previous value when PlayEffect gets a type not handled by the switch, so the
        /// last tint is reused.
        /// </summary>
        Color targetColor;
        Color restoreColor;
        public void PlayEffect(RoleEffect_Type _type = RoleEffect_Type.Blood)
        {
            switch (_type)
            {
                case RoleEffect_Type.Blood:
                    targetColor = shaderoConfig.BloodColor;
                    break;
                case RoleEffect_Type.Poison:
                    targetColor = shaderoConfig.PoisonColor;
                    break;
                case RoleEffect_Type.Vertigo:
                    targetColor = shaderoConfig.VertigoColor;
                    break;
                case RoleEffect_Type.BaTi:
                    targetColor = shaderoConfig.BaTiColor;
                    break;
                default:
                    break;
            }
            Tigger();
        }

        /// <summary>
        /// Restarts the cycle from the beginning even if one is in progress, pushing a zero-alpha
        /// tint so that nothing is visible until Update raises it.
        /// </summary>
        private void Tigger()
        {
            time = shaderoConfig.DelayTime;
            isUsing = false;
            isTrigger = true;
            _TintRGBA_Color_1 = targetColor;
            _TintRGBA_Color_1.a = 0;
            activeChange = true;
            startToTarget = false;
            int i = 0, len = renderers.Count;
            for (; i < len; i++)
            {
                changeColor(renderers[i]);
            }

            for (int j = 0, len1 = spriteMeshs.Count; j < len1; j++)
            {
                changeColor(spriteMeshs[j], _TintRGBA_Color_1);
            }
            for (int j = 0, len2 = _uniSprites.Count; j < len2; j++)
            {
                changeColor(_uniSprites[j], _TintRGBA_Color_1);
            }
        }
    }
