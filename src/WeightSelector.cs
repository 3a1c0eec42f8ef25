using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wrapper for RandomUtils.RandomWeight(): increases usability for simple cases
/// • Permanent or impermanent weight changes using factors and 
/// • Resetting weights easily
/// </summary>
public class WeightSelector {
    private List<float> _currentWeights = new List<float>();
    private List<float> _originalWeights = new List<float>();

    public void AddWeight(float weight) {
        // Negative weights are logged and clamped to zero.
        if (weight < 0) {
            Log.Err("Negative weight in weighted selector: " + weight);
            weight = 0;
        }

        _currentWeights.Add(weight);
        _originalWeights.Add(weight);
    }

    /// <summary>
    /// Returns -1 and logs an error when every original weight is zero as well. Callers that index
    /// with the result need at least one positive weight.
    /// </summary>
    public int GetRandomIndex() {
        int index = _currentWeights.RandomWeight();

        // If no available indexes exist (all getting zero weights),
        // try again with reset original weights.
        if (index < 0) {
            ResetWeights();
            index = _currentWeights.RandomWeight();
        }

        if (index < 0) {
            // Unable to get a random index.
            // Double check that there's any weight above zero in the selector.
            Log.Err("Could not obtain weighted random element: weight sum may be zero.");
        }

        return index;
    }

    /// <summary>
    /// A permanent change also updates the original weight, so it survives ResetWeights. A
    /// temporary change is undone by it.
    /// </summary>
    public void MultiplyWeight(int index, float factor, bool permanent = false) {
        _currentWeights[index] *= factor;
        if (permanent) {
            _originalWeights[index] *= factor;
        }
    }

    public void AddToWeight(int index, float addition, bool permanent = false) {
        _currentWeights[index] = Mathf.Max(0, _currentWeights[index] + addition);
        if (permanent) {
            _originalWeights[index] = Mathf.Max(0, _originalWeights[index] + addition);
        }
    }

    public void ResetWeights() {
        for (int i = 0; i < _originalWeights.Count; i++) {
            _currentWeights[i] = _originalWeights[i];
        }
    }

    public float GetWeight(int i) {
        return _currentWeights[i];
    }

    public float GetWeightSum() {
        float weightSum = 0;

        for (int i = 0; i < _currentWeights.Count; i++) {
            weightSum += _currentWeights[i];
        }

        return weightSum;
    }
}
