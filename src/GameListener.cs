/*
 * Keeps, per integer message id, a list of listener objects and delivers a message by calling
 * OnMessage on each one registered for that id. The GameObserver overloads cast to int, so both
 * forms share one table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聆聽器
/// </summary>
public class GameListener {
    Dictionary<int, List<object>> _allListeners = new Dictionary<int, List<object>>(); //全部監聽器

    public void AddListener(object listener, GameObserver observer) {
        AddListener(listener, (int)observer);
    }

    public void AddListener(object listener, int observer) {
        if (listener == null) return;
        // Only IGameListener implementations are stored, which lets Send cast every entry; other
        // objects are logged and ignored.
        if (!(listener is IGameListener)) {
            UnityEngine.Debug.LogError(string.Format("GameListener: `{0}` 沒有實作 IGameListener", listener.GetType().ToString()));
            return;
        }

        List<object> rememberListeners;
        if (!_allListeners.TryGetValue(observer, out rememberListeners)) {
            rememberListeners = new List<object>();
            _allListeners.Add(observer, rememberListeners);
        }

        // Registering the same listener twice for one id keeps a single entry.
        if (!rememberListeners.Contains(listener))
            rememberListeners.Add(listener);
    }

    public void RemoveListener(object listener, GameObserver observer) {
        RemoveListener(listener, (int)observer);
    }

    public void RemoveListener(object listener, int observer) {
        if (listener == null) return;

        List<object> rememberListeners;
        if (_allListeners.TryGetValue(observer, out rememberListeners) && rememberListeners != null) {
            rememberListeners.Remove(listener);
            // An id whose list empties is removed, so DumpUnloadInfo counts only ids that still
            // have listeners.
            if (rememberListeners.Count <= 0)
                _allListeners.Remove(observer);
        }
    }

    public void Send(GameObserver observer) {
        Send((int)observer);
    }

    public void Send(int observer) {
        List<object> rememberListeners;
        if (_allListeners.TryGetValue(observer, out rememberListeners) && rememberListeners != null) {
            // The list is enumerated in place, so OnMessage must not add or remove listeners for
            // this same id, or List<T> throws on the next step.
            foreach (IGameListener listener in rememberListeners) {
                if (listener == null) continue;
                listener.OnMessage(observer);
            }
        }
    }

    /// <summary>
    /// 除錯所需，除 setup UI 與 Dump GameObserver 的監聽清單
    /// </summary>
    public void DumpUnloadInfo() {
        if (_allListeners != null) {
            if (_allListeners.Count > 0) {
                UnityEngine.Debug.LogWarning(string.Format("{0}：觀測項目數量={1}", typeof(GameListener), _allListeners.Count));
            }
        }
    }
}
