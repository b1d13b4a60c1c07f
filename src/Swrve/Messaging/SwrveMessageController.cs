/*
 * Declares the callbacks and enums around in-app messages: listeners for custom and install button
 * actions, for a message format's show, showing and dismiss stages, and for triggered messages,
 * plus an animator contract for formats and buttons and enums for button action type and
 * orientation.
 */
namespace Swrve.Messaging
{
	public interface ISwrveCustomButtonListener
	{	
        void OnAction(string customAction);
	}
	
	public interface ISwrveInstallButtonListener
	{
        bool OnAction(string gameAppStoreUrl);
	}
	
	public interface ISwrveMessageAnimator
	{
		void InitMessage(SwrveMessageFormat format);
        void AnimateMessage(SwrveMessageFormat format);
		
		void AnimateButton(SwrveButton button);

        void AnimateButtonPressed(SwrveButton button);
		
		bool IsMessageDismissed(SwrveMessageFormat format);
	}
	
	public interface ISwrveMessageListener
	{	
		void OnShow(SwrveMessageFormat format);
		void OnShowing(SwrveMessageFormat format);
		void OnDismiss(SwrveMessageFormat format);
	}
	
	public interface ISwrveTriggeredMessageListener
	{	
		void OnMessageTriggered(SwrveMessage message);
        void DismissCurrentMessage();
	}

	public enum SwrveActionType
	{
		Install,
		Dismiss,
		Custom
	}
	
	public enum SwrveOrientation
	{
		Portrait,
		Landscape,
		Both
	}
}
