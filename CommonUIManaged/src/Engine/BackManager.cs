/*
 * Keeps one shared stack of BackAction steps in theBackManager; Back runs the top step and pops it
 * only when ExecuteBack returns true. Begin and End calls may nest, and the outermost End pushes
 * one ContinuousBackAction covering every step added since the outermost Begin, so that a single
 * Back undoes the whole group.
 */
using System;
using System.Collections;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for BackManager.
	/// </summary>
	public class BackManager
	{
		/// <summary>
		/// Its ExecuteBack calls Back once per grouped step; because Back is already running, those
		/// calls are queued through mBackCount and run after this action is popped.
		/// </summary>
		private class ContinuousBackAction : BackAction
		{
			public ContinuousBackAction(int count)
			{
				mBackCount = count;
			}
			public bool ExecuteBack()
			{
				int count = mBackCount;
				for(int i=0;i<count;i++)
				{
					BackManager.theBackManager.Back();
				}
				return true;
			}
            public string ActionID()
            {
                return " ";
            }
            private int mBackCount;
		};

		private BackManager()
		{
		}

		public void Begin()
		{
			// Only the outermost Begin records the stack depth, e.g. depth 5 at Begin and 7 at End
			// gives a group of 2.
			if(mSequence++ == 0)
				mBeginCount = mActionStack.Count;
		}

		public BackAction FindBackAction(string szActionID)
        {
            Object []actions = mActionStack.ToArray();
            foreach (BackAction backAction in actions)
            {
                if (backAction.ActionID() == szActionID)
                    return backAction;
            }
            return null;
        }

		public void End()
		{
			if(--mSequence == 0)
				Add(new ContinuousBackAction(mActionStack.Count-mBeginCount));

		}

		public void Add(BackAction action)
		{
			mActionStack.Push(action);
		}

		private void BackInternal()
		{
			if(mActionStack.Count == 0)
				return;

			BackAction top = mActionStack.Peek() as BackAction;

            if(top.ExecuteBack())
			    mActionStack.Pop();
		}

		public void Back()
		{
			// Calls made while a Back is running only raise the counter; the running loop then
			// performs one BackInternal per queued call.
			if(++mBackCount != 1)
				return;

			do
			{
				BackInternal();

				mBackCount--;
			}while(mBackCount != 0);
		}

		public void BackToLast()
		{
			while(mActionStack.Count > 0)
			{
				Back();
			};
		}

        public void CloseHTMLApplication()
        {
            bool bClose = true;
            BackAction top = mActionStack.Peek() as BackAction;
            // Pops consecutive BrowserPaneBackAction entries from the top; when the entry below
            // them is some other action, Back runs once on it. If the top is not a browser pane,
            // nothing changes.
            while ((mActionStack.Count > 0) && (bClose != false))
            {  
                bClose = top.ActionID() == "BrowserPaneBackAction";
                if (bClose)
                {
                    mActionStack.Pop();
                    if (mActionStack.Count == 0)
                        break;
                    BackAction pre_top = mActionStack.Peek() as BackAction;
                    if (pre_top.ActionID() != "BrowserPaneBackAction")
                    {
                        Back();
                        break;
                    }
                    top = pre_top;
                }
            }; 
        }
      
        public static BackManager theBackManager = new BackManager();

		Stack mActionStack = new Stack();
		int mSequence = 0;
		int mBeginCount = -1;
		int mBackCount = 0;
	}
}
