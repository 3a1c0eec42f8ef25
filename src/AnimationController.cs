using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Animations;

// Controls the Unity animation engine using the Playables API. Requires an Animator to output the result.
// Contrary to the animator, its state cannot accidentally desync.
public class AnimationController : Preloadable
{
    // State of the animation
    private AnimState _animationState = AnimState.Stopped;
    public event Action<AnimState, AnimState> stateChanged;
    
    // Animation speed
    private float _currentAnimationSpeed = 1f;

    // Current animation and its remaining playback time
    private float _remainingAnimationTime;
    private AnimationClip _currentAnimation;
    private bool _loopCurrentAnimation;

    // Components
    private Animator _animator;
    private PlayableGraph _graph;
    protected Playable _playable;
    private PlayableOutput _output;


    // == Lifecycle ==

    // Initializes the component
    protected override void Initialize()
    {
        base.Initialize();

        // Get components
        _animator = GetComponent<Animator>();
        _graph = PlayableGraph.Create();
        _output = AnimationPlayableOutput.Create(_graph, name + " animation", _animator);
    }

    // Called at every frame
    void Update()
    {
        // Decrement animation timer, if appropriate
        if (!_loopCurrentAnimation && GetAnimationState() == AnimState.Play)
        {
            // Timer must use the same clock as the graph, otherwise unscaled animations would
            // never finish while time scale is zero.
            if (_graph.GetTimeUpdateMode() == DirectorUpdateMode.UnscaledGameTime)
            {
                _remainingAnimationTime -= Time.unscaledDeltaTime;
            }
            else
            {
                _remainingAnimationTime -= Time.deltaTime;
            }

            // Check if playback finished
            if (_remainingAnimationTime <= 0f)
            {
                EndAnimation(false);
            }
        }
    }

    // Called when a state change happens
    private void SetAnimationState(AnimState newState)
    {
        AnimState oldState = _animationState;
        _animationState = newState;
        stateChanged?.Invoke(oldState, newState);
    }

    // Called when the animation is destroyed
    private void OnDestroy()
    {
        // The graph is not owned by the engine and must be destroyed explicitly to avoid leaking
        // it.
        _graph.Destroy();
    }


    // == Control ==

    // The following method are for behaviors that cannot be done with animator alone.
    // Most functions should be done via state machine triggers.
    
    // Starts playing an animation
    public virtual float Animate(AnimationClip clip, float speed = 1f, bool loop = false, float startTime = 0f)
    {
        // Only one clip may play at a time; callers must end the current animation first, and -1
        // signals refusal.
        if (!GetAnimationState().IsStopped())
        {
            Log.Err("Can't start animation " + clip.name + "; already playing " + _currentAnimation.name);
            return -1f;
        }

        if (clip != null)
        {
            // Prepare playback
            _currentAnimation = clip;
            _loopCurrentAnimation = loop;
            _currentAnimationSpeed = speed;
            _animator.speed = speed;

            // Start playback
            _remainingAnimationTime = (clip.length - startTime) / speed;
            // Captured before the state change so that stateChanged subscribers calling
            // EndAnimation cannot alter the returned playback length.
            var length = _remainingAnimationTime;
            SetAnimationState(AnimState.Play);
            // Any pauses pushed against a previous clip are discarded so the new clip starts
            // unpaused.
            _stackedPauses = 0;

            // Start playback
            _playable = AnimationClipPlayable.Create(_graph, clip);
            _output.SetSourcePlayable(_playable);
            _playable.SetSpeed(_currentAnimationSpeed);
            // The graph follows the Animator's update mode so that Update decrements the timer
            // with the same clock the graph advances with.
            _graph.SetTimeUpdateMode(_animator.updateMode == AnimatorUpdateMode.UnscaledTime?
                DirectorUpdateMode.UnscaledGameTime : DirectorUpdateMode.GameTime);
            _playable.SetTime(startTime);
            _graph.Play();

            return length;
        }
        else
        {
            return -1f;
        }
    }

    // Increases the pause counter to prevent the animation from playing
    private int _stackedPauses;
    public void PushPause()
    {
        if (_playable.IsValid())
        {
            // Pause if this is the first attempt
            if (_stackedPauses == 0)
            {
                SetAnimationState(AnimState.Pause);
                _playable.SetSpeed(0);
            }

            // Increment stacked pause counter
            ++_stackedPauses;
        }
    }

    // Decreases the pause counter and resumes playback if it reaches 0
    public void PopPause()
    {
        if (_playable.IsValid())
        {
            // Decrement stacked pause counter
            --_stackedPauses;

            // Unpause if all pauses have been removed
            if (_stackedPauses <= 0)
            {
                SetAnimationState(AnimState.Play);
                _playable.SetSpeed(_currentAnimationSpeed);
            }
        }
    }

    // Stops playing the current animation
    public virtual void EndAnimation(bool cancelled)
    {
        // Ending twice is ignored; Stopping is reported first so listeners see the transition
        // before the final Stopped or Cancelled state.
        if (!GetAnimationState().IsStopped())
        {
            // Transition
            SetAnimationState(AnimState.Stopping);

            // Reset state
            _currentAnimation = null;
            _remainingAnimationTime = 0f;

            if (_playable.IsValid())
            {
                // Writing the idle clip's properties before the playable is destroyed resets
                // animated properties to their defaults instead of leaving the last frame applied.
                _playable.SetAnimatedProperties(Managers.Animation.genericIdleAnimation);
                _animator.WriteDefaultValues();
                _playable.Destroy();
            }

            // Stop playback
            _graph.Stop();

            // Transition
            SetAnimationState(cancelled ? AnimState.Cancelled : AnimState.Stopped);
        }
    }


    // == Queries ==

    // Gets the currently playing clip
    public AnimationClip GetCurrentAnimation()
    {
        return _currentAnimation;
    }

    // Checks if the animation is playing or stopped
    public AnimState GetAnimationState()
    {
        return _animationState;
    }
}
