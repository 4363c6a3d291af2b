/*
 * Runs one reward ad slot and one interstitial slot through load, show, close and reload, while
 * subclasses do the network-specific work in the abstract Init, AdLoad and AdShow methods. Callers
 * start it with Init(open, close), may tune it with Setting, and then call ShowRewardAd or
 * ShowInterstitialAD. Subclasses report back through the protected On* methods, which set the
 * loaded flags, fire the open and close actions and schedule the next load on UniRx timers. A
 * failed load is retried after _delayFailed seconds until that slot's failure count reaches
 * _retryCount, and a closed ad reloads after _delayCompleted seconds.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AdImpl
{
    public abstract class AdNetwork : MonoBehaviour, IAdNetwork
    {
        // 광고 시작, 끝 이벤트
        Action _actionOpen;
        Action _actionClose;

        // 보상 광고가 끝나고 보상을 실행
        Action _actionReward;
        // 광고실패시 기다리는 시간
        protected int _delayFailed = 20;
        // 광고끝나고 다음광고 기다리는 시간
        protected int _delayCompleted = 20;

        // 실패했을때 몇번 더 할꺼지
        int _retryCount = 2;
        // 보상을 성공했나
        bool _successReward = false;
        // 리워드 실패 한 횟수
        int _retryReward = 0;
        // 전면 실패 한 횟수
        int _retryInterstitial = 0;

        /// <summary>
        /// Loaded flags start false and the interstitial switch starts true; only this class writes
        /// them, and outside code sees them through the read-only properties below.
        /// </summary>
        readonly ReactiveProperty<bool> _isLoadedInterstitial = new ReactiveProperty<bool>();
        readonly ReactiveProperty<bool> _isLoadedReward = new ReactiveProperty<bool>();
        readonly ReactiveProperty<bool> _enableInterstitial = new ReactiveProperty<bool>(true);
        public IReadOnlyReactiveProperty<bool> IsLoadedInterstitial => _isLoadedInterstitial;
        public IReadOnlyReactiveProperty<bool> IsLoadedReward => _isLoadedReward;
        public IReadOnlyReactiveProperty<bool> EnableInterstitial => _enableInterstitial;
        // 광고 초기화
        protected abstract void Init();
        // 보상 형 광고
        protected abstract void AdShowReward();
        // 전면 광고
        protected abstract void AdShowInterstitial();
        // 보상 광고 다시 Load 시킴
        protected abstract void AdLoadReward();
        // 전면 광고 요청시 호출하게 만듬
        protected abstract void AdLoadInterstitial();

        /// <summary>
        /// The subclass Init runs at once, and the first loads wait one frame. The reward loads
        /// right away. The interstitial load waits until _enableInterstitial is first true, so if
        /// Setting turns it off before then, that load is held until it is turned back on. First()
        /// ends that subscription, so later toggles never request again from here.
        /// </summary>
        public void Init(Action open, Action close)
        {
            _actionOpen = open;
            _actionClose = close;
            Init();
            Observable.NextFrame()
                .Subscribe(_ =>
                {
                    AdLoadReward();
                    _enableInterstitial.Where(enable => enable).First().Subscribe(__ =>
                    {
                        AdLoadInterstitial();
                    });
                });
        }
        /// <summary>
        /// Positional: [0] interstitial switch, [1] retry count, [2] failure delay in seconds, [3]
        /// completion delay in seconds. Missing trailing entries keep their current values. For
        /// example, {false, 3} turns interstitials off and allows 3 failures, and both delays stay
        /// at 20.
        /// </summary>
        public void Setting(object[] param)
        {
            if (param == null) 
                return;
            if (param.Length > 0)
                _enableInterstitial.Value = Convert.ToBoolean(param[0]);
            if (param.Length > 1)
                _retryCount = Convert.ToInt32(param[1]);
            if (param.Length > 2)
                _delayFailed = Convert.ToInt32(param[2]);
            if (param.Length > 3)
                _delayCompleted = Convert.ToInt32(param[3]);
        }

        // 버튼을 눌러서 광고를 보여줄시 시청 종료후에 보상 처리하게함
        public void ShowRewardAd(Action rewardCallBack)
        {
            if (!_isLoadedReward.Value)
                return;
            
            // Cleared before showing, so a second press while the ad is up returns early; only
            // OnLoadReward sets it true again.
            _isLoadedReward.Value = false;
            // Reset so that a reward earned in an earlier view cannot pay out for this one.
            _successReward = false;
            _actionReward = rewardCallBack;
            AdShowReward();
        }

        // 보상 광고가 열림
        protected void OnOpenReward(string mediation)
        {
            // The open action and the log wait until the next frame instead of running inside the
            // network's callback.
            Observable.NextFrame()
                .Subscribe(_ =>
                {
                    _actionOpen?.Invoke();
                    LogAppEvent(eAppEvent.reward_start, mediation);
                });
        }

        // 보상 광고가 종료됨
        protected void OnCloseReward(string mediation)
        {
            Observable.NextFrame()
                .Subscribe(_ =>
                {
                    _actionClose?.Invoke();
                    // The reward callback runs only if OnSuccessReward fired between show and
                    // close; a viewer who closes early still gets the close action but no reward.
                    if (_successReward)
                        _actionReward?.Invoke();
					_successReward = false;
                    _actionReward = null;
                    // MainThreadIgnoreTimeScale counts the delay in real seconds, so the reload
                    // still happens while Time.timeScale is 0.
                    Observable.Timer(TimeSpan.FromSeconds(_delayCompleted), Scheduler.MainThreadIgnoreTimeScale)
                        .Subscribe(__ => AdLoadReward());
                });
        }

        // 보상 광고를 로딩 성공 Event
        protected void OnLoadReward(string mediation)
        {
            _isLoadedReward.Value = true;
            // A success resets the failure count, so the next run of failures gets the full retry
            // budget again.
            _retryReward = 0;
            LogAppEvent(eAppEvent.reward_request_success, mediation);
        }

        // 보상 광고 로딩 실패 시도 횟수만큼 시도함
        protected void OnFailedLoadReward(string mediation)
        {
            _isLoadedReward.Value = false;
            _retryReward++;
            Debug.Log($"ad load failed reward({mediation}) - {_retryReward}/{_retryCount}");
            // With _retryCount 2, the first failure makes the count 1 and schedules a retry; the
            // second makes it 2 and returns, so no further reward load is scheduled from here.
            if (_retryCount <= _retryReward)
                return;
            Observable.Timer(TimeSpan.FromSeconds(_delayFailed), Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(_ =>
                {
                    AdLoadReward();
                    LogAppEvent(eAppEvent.reward_request_failed, mediation);
                });
        }

        // 보상 광고 보상을 받음을 체크 함
        protected void OnSuccessReward(string mediation)
        {
            // Only marks the reward; OnCloseReward pays it out after the close.
            _successReward = true;
            LogAppEvent(eAppEvent.reward_complete, mediation);
        }
        
        // 버튼을 눌러서 광고를 보여줄시 광고 즉시 보여줌
        public void ShowInterstitialAD()
        {
            // Showing needs both the switch on and an ad loaded; the flag is cleared first so
            // repeat presses do nothing until the next load succeeds.
            if (!_enableInterstitial.Value || !_isLoadedInterstitial.Value)
                return;
            _isLoadedInterstitial.Value = false;
            AdShowInterstitial();
        }

        // 전면 광고 열림
        protected void OnOpenInterstitial(string mediation)
        {
            Observable.NextFrame()
                .Subscribe(_ =>
                {
                    _actionOpen?.Invoke();
                    LogAppEvent(eAppEvent.interstitial_start, mediation);
                });
        }
        // 전면 광고 종료
        protected void OnCloseInterstitial(string mediation)
        {
            Observable.NextFrame()
                .Subscribe(_ =>
                {
                    _actionClose?.Invoke();
                    // A reload is scheduled only while interstitials are enabled.
                    if (_enableInterstitial.Value)
                        Observable.Timer(TimeSpan.FromSeconds(_delayCompleted), Scheduler.MainThreadIgnoreTimeScale)
                            .Subscribe(__ =>
                            {
                                AdLoadInterstitial();
                                LogAppEvent(eAppEvent.interstitial_request, mediation);
                            });
                });
        }
        // 전면 광고 로딩 성공 Event
        protected void OnLoadInterstitial()
        {
            // Unlike the reward path, a successful interstitial load logs no event.
            _isLoadedInterstitial.Value = true;
            _retryInterstitial = 0;
        }
        // 전면 광고 로딩 실패
        protected void OnFailedLoadInterstitial(string mediation)
        {
            _isLoadedInterstitial.Value = false;
            _retryInterstitial++;
            Debug.Log($"ad load failed interstitial({mediation}) - {_retryInterstitial}/{_retryCount}");
            // Retries also stop when interstitials have been turned off.
            if (_retryCount <= _retryInterstitial || !_enableInterstitial.Value)
                return;
            Observable.Timer(TimeSpan.FromSeconds(_delayFailed), Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(_ =>
                {
                    AdLoadInterstitial();
                    LogAppEvent(eAppEvent.interstitial_request, mediation);
                });
        }

        /// <summary>
        /// Does nothing until the Facebook SDK is initialized. The event name is the enum member's
        /// name, and a null mediation is sent as "none".
        /// </summary>
        private void LogAppEvent(eAppEvent logEvent, string mediation)
        {
            if (!FB.IsInitialized)
                return;
            var dic = new Dictionary<string, object>();
            dic["mediation"] = mediation ?? "none";
            var loggingStr = logEvent.ToString();
            FB.LogAppEvent(loggingStr, parameters: dic);
        }
        
        // Analytics event
        enum eAppEvent
        {
            // 전면 광고 보여줌
            interstitial_start,
            // 전면 광고 리퀘스트 보냄
            interstitial_request,
            // 보상형 광고 요청 실패
            reward_request_failed,
            // 보상형 광고 요청 성공
            reward_request_success,
            // 보상형 광고 보여줌
            reward_start,
            // 보상형 광고 완료
            reward_complete,
        }
    }
}
