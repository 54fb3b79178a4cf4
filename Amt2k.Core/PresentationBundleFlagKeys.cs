/*
 * Holds the string keys for presentation flags: clearing the stack, skipping animation, popping
 * back, modal and full-screen modal display, and transition direction.
 */
namespace Amt2k.Core
{
    public static class PresentationBundleFlagKeys
    {
        public const string ClearStack = "__CLEAR_STACK__";
        public const string NoAnimation = "__NO_ANIMATION__";
        public const string PopTo = "__POP_TO__";
        public const string Modal = "__MODAL__";
        public const string ModalFullScreen = "__MODAL_FULL__";
        public const string TransitionUp = "__TRANSITION_UP__";
        public const string TransitionLeftToRight = "__TRANSITION_LEFT__";
    }
}
