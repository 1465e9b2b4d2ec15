// Stand-in for Spine's skeleton data (Spine runtime): SkeletonData, Skin, Animation, SlotData, Attachment,
// AttachmentKeyTuple and ExposedList. The art is not here, so every animation and skin name exists:
// FindAnimation/FindSkin give an object of that name (the same one each time); an animation lasts 1 second
// unless its Duration is set. Skins have no attachments and the skeleton no slots.
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        private readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        private readonly ExposedList<SlotData> slots = new ExposedList<SlotData>();

        public Skin defaultSkin;

        public SkeletonData()
        {
            // A new Skeleton therefore always starts with a skin, where Spine's default skin is
            // null when the art has none.
            this.defaultSkin = this.FindSkin("default");
        }

        public ExposedList<SlotData> Slots
        {
            get { return this.slots; }
        }

        public Animation FindAnimation(string animationName)
        {
            // Spine throws on a null name; here null gives null.
            if (animationName == null)
            {
                return null;
            }
            Animation animation;
            if (!this.animations.TryGetValue(animationName, out animation))
            {
                animation = new Animation(animationName);
                this.animations[animationName] = animation;
            }
            return animation;
        }

        public Skin FindSkin(string skinName)
        {
            // As in FindAnimation, null gives null instead of Spine's exception.
            if (skinName == null)
            {
                return null;
            }
            Skin skin;
            if (!this.skins.TryGetValue(skinName, out skin))
            {
                skin = new Skin(skinName);
                this.skins[skinName] = skin;
            }
            return skin;
        }
    }

    public class Animation
    {
        private readonly string name;
        private float duration = 1f;

        public Animation(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }

        public float Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }
    }

    public class Skin
    {
        private readonly string name;
        private readonly Dictionary<AttachmentKeyTuple, Attachment> attachments = new Dictionary<AttachmentKeyTuple, Attachment>();

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }

        public Dictionary<AttachmentKeyTuple, Attachment> Attachments
        {
            get { return this.attachments; }
        }
    }

    public struct AttachmentKeyTuple
    {
        public int slotIndex;
        public string name;
    }

    public class Attachment
    {
    }

    public class SlotData
    {
        public int index;
        private readonly string name;

        public SlotData(int index, string name)
        {
            this.index = index;
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }
    }

    /// <summary>
    /// Only enumeration is offered; Spine's ExposedList also has Items, Count and Add.
    /// </summary>
    public class ExposedList<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
