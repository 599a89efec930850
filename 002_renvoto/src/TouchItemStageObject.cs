/*
 * An invisible item that runs the given action on every BeTouched event, then passes to the base
 * item handling. It has no once-only guard.
 */
using System;

namespace renvoto
{
    class TouchItemStageObject:ItemStageObject
    {
        private Action action;
        public TouchItemStageObject(int x,int y,Stage stg,Action act):base(x,y,stg)
        {
            
            image = null;
            action = act;

        }
        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            if (type == EventType.BeTouched)
            {
                action.Invoke();
            }
            return base.EventProc(type, sender, direction);
        }
    }
}
