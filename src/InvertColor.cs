/*
 * Draws a full-viewport quad with the material built from the named shader after the camera
 * renders. Start and OnEnable load the material if it is missing and turn the component off when
 * the shader cannot be found. OnPostRender also returns early without a material or camera.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("Hydra/InvertColor")]
public class InvertColor : MonoBehaviour {
  protected Material material_;

  public bool CheckShaders()
  {
      if (material_ == null) {
          return false;
      }

      return true;
  }

  public void LoadShaders()
  {
      if (material_ != null)
      {
          return;
      }

      string shaderName = "Hydra/Post/InvertColor";
      Shader shader = Shader.Find(shaderName);
      if (shader == null)
      {
          ssLogger.Log("Load shader failed, filename= " + shaderName);
          return;
      }

      material_ = new Material(shader);
      material_.hideFlags = HideFlags.HideAndDontSave;
  }

  protected void Start()
  {
      LoadShaders();
      enabled = CheckShaders();
  }


  void OnEnable()
  {
      LoadShaders();
      enabled = CheckShaders();
  }

  void OnPostRender()
  {
      if (material_ == null)
      {
          return;
      }

      Camera mainCamera = gameObject.GetComponent<Camera>();
      if (mainCamera == null)
      {
          return;
      }

      // LoadOrtho maps the quad's 0..1 vertices onto the viewport taken from pixelRect, so the
      // quad covers only this camera's area. PushMatrix and PopMatrix restore the previous
      // matrices afterwards.
      GL.PushMatrix();

      material_.SetPass(0);
      GL.LoadOrtho();

      GL.Viewport(mainCamera.pixelRect);

      GL.Begin(GL.QUADS);

      GL.TexCoord2(0.0f, 0.0f);
      GL.Vertex3(0, 0.0f, 0.0f);
      GL.TexCoord2(0.0f, 1.0f);
      GL.Vertex3(0.0f, 1.0f, 0.0f);
      GL.TexCoord2(1.0f, 1.0f);
      GL.Vertex3(1.0f, 1.0f, 0.0f);
      GL.TexCoord2(1.0f, 0.0f);
      GL.Vertex3(1.0f, 0.0f, 0.0f);
      GL.End();
      GL.PopMatrix();
  }
}
