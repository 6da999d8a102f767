/// <summary>
/// Values run from 0 (kLoadScene) to 16 (kHideUI) in declaration order, so inserting or reordering
/// a member renumbers every later one.
/// </summary>
public enum ScenarioShapeType
{
    kLoadScene,         //シーンを読み込む
    kMonsterEvent,      //イベント用処理
    kAutoPlay,          //セリフを自動再生
    kTitleTextPlay,     //タイトルテキストを表示
    kSubTitleTextPlay,  //サブタイトル（字幕）テキストを表示
    kCameraAnimation,   //カメラの演出を行う
    kCharacterCreate,   //メインキャラクターを生成する    
    kDialogue,          //会話イベントを行う
    kButton,            //ボタンを生成する
    kTouchObject,       //選択をする事でシナリオを進行するためのオブジェクトを生成
    kScenePlay,         //劇場シーンを再生
    kSceneOff,          //劇場表示を終了
    kPlayBGM,           //BGM処理
    kShowPlayCharacter,   //キャラクター等を表示する
    kHidePlayCharacter,   //キャラクター等を非表示にする
    kShowUI,               //UI等を画面に表示する
    kHideUI,            //UI等を画面から非表示にする
}
