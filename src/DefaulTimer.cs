public class DefaulTimer {
	float _start;
	float _duration;

	public DefaulTimer(float start, float duration) {
		_start = start;
		_duration = duration;
	}

	// True once duration has passed since start.
	public bool isDone(float time) {
		return time - _start >= _duration;
	}
}
