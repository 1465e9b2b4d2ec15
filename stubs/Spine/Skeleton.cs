// Stand-in for Spine.Skeleton, Event and EventData (Spine runtime): a skeleton holds its skin and the
// attachments set on its slots as plain values; nothing is posed or drawn. Events would come from the
// animation data, which is not here, so none is raised.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        private readonly Dictionary<string, string> attachments = new Dictionary<string, string>();
        private Skin skin;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            this.skin = data.defaultSkin;
        }

        public SkeletonData Data
        {
            get { return this.data; }
        }

        public Skin Skin
        {
            get { return this.skin; }
            set { this.skin = value; }
        }

        public void SetSkin(Skin newSkin)
        {
            this.skin = newSkin;
        }

        public void SetSkin(string skinName)
        {
            this.skin = this.data.FindSkin(skinName);
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            this.attachments[slotName] = attachmentName;
        }

        public void SetSlotsToSetupPose()
        {
            this.attachments.Clear();
        }
    }

    public class EventData
    {
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }
    }

    public class Event
    {
        public EventData data;

        public Event(EventData data)
        {
            this.data = data;
        }

        public EventData Data
        {
            get { return this.data; }
        }
    }
}
