/*
 * Wraps a spawner's items around the camera so the row repeats endlessly. Start sums the widths of
 * the items, and on each camera move, any item more than half that total away from the camera
 * jumps by the full width to the opposite side.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollingCarousel : SafeBehaviour {

	private List<Spawnable> _spawnables;
    private float _totalCarouselWidth;
    
    protected void Start() {
        _spawnables = GetComponent<SimpleSpawner>().GetItems();
        Managers.Event.onCameraMove += OnCameraMove;

        _totalCarouselWidth = 0;
        for (int i = 0; i < _spawnables.Count; i++)
            _totalCarouselWidth += _spawnables[i].GetBounds().size.x;
    }

    private void OnCameraMove(Vector2 oldPosition, Vector2 newPosition) {
        for (int i = 0; i < _spawnables.Count; i++) {
            float position = _spawnables[i].GetPosition().x - newPosition.x;
            // With a total width of 30 and the camera at x = 100, an item at 84 is -16 away, which
            // is past -15, so it jumps to 114.
            if (position < -_totalCarouselWidth / 2) {
                _spawnables[i].SetPosition(_spawnables[i].GetPosition() + Vector2.right * _totalCarouselWidth);
            } else if (position > _totalCarouselWidth / 2) {
                _spawnables[i].SetPosition(_spawnables[i].GetPosition() + Vector2.left * _totalCarouselWidth);
            }
        }
    }
}
