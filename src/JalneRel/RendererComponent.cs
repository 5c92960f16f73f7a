using UnityEngine;
using Zenject;
using UniRx;

namespace JalneRel
{
  /// <summary>
  /// Wraps the object's Renderer: IsVisible starts from the renderer and follows the engine's
  /// became visible / invisible messages.
  /// </summary>
  public class RendererComponent : ComponentBase, IRendererComponent
  {
    private Renderer _renderer;
    private ReactiveProperty<bool> _isVisible;

    public IReadOnlyReactiveProperty<bool> IsVisible { get { return _isVisible; } }

    public Bounds Bounds { get { return _renderer.bounds; } }

    [Inject]
    public void Setup()
    {
      _renderer = GetComponent<Renderer>();
      _isVisible = AddSubscription(new ReactiveProperty<bool>(_renderer.isVisible));
    }

    private void OnBecameVisible()
    {
      if (_isVisible != null) _isVisible.Value = true;
    }

    private void OnBecameInvisible()
    {
      if (_isVisible != null) _isVisible.Value = false;
    }
  }
}
